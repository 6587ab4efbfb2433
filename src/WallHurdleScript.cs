/*
 * Runs a two-wall hurdle driven by trigger tags. HurdleMoveUp starts a coroutine that moves it to
 * y 2 at movementSpeed, while HurdleMoveForward teleports it offsetZ ahead at y -10, rerolls the
 * wall widths and raises its speed. stopFwd allows one forward reset per rise.
 */
using System.Collections;
using UnityEngine;

public class WallHurdleScript : MonoBehaviour
{
    float totalScaleAmount, movementSpeedLowerRange, movementSpeedUpperRange;
    public GameObject leftWall, rightWall;
    float defaultX, offsetZ, movementSpeed;
    Vector3 scaleVector, destinationPosition;
    bool stopFwd;

    void Start()
    {
        InitializeVariables();
        ScaleWalls();
    }

    void InitializeVariables()
    {
        totalScaleAmount = 5.0f;
        scaleVector = leftWall.transform.localScale;
        stopFwd = false;

        // The tag picks the lane: RightHurdle respawns at x 5, any other tag at x -5.
        if (gameObject.tag.Equals("RightHurdle"))
            defaultX = 5.0f;
        else
            defaultX = -5.0f;

        offsetZ = 70.0f;

        movementSpeedLowerRange = 5.0f;
        movementSpeedUpperRange = 10.0f;
        movementSpeed = 8.0f;
    }

    void ScaleWalls()
    {
        float scaleAmountLeft = Random.Range(0.0f, totalScaleAmount);
        // The two widths always sum to totalScaleAmount, so only the gap's position varies; e.g. a
        // total of 5 and a left roll of 1.5 gives a right width of 3.5.
        float scaleAmountRight = totalScaleAmount - scaleAmountLeft;

        scaleVector.x = scaleAmountLeft;
        leftWall.transform.localScale = scaleVector;

        scaleVector.x = scaleAmountRight;
        rightWall.transform.localScale = scaleVector;
    }

    public void UpdateSpeedAndScaleAmount()
    {
        movementSpeed += 1.0f;

        // Total wall width grows by 0.15 per respawn only while it is below 8.
        if (totalScaleAmount < 8.0f)
            totalScaleAmount += 0.15f;
    }

    void OnTriggerEnter(Collider collidedObject)
    {
        string collidedObjectTag = collidedObject.tag;

        if (collidedObjectTag.Equals("HurdleMoveUp"))
        {
            destinationPosition = transform.position;
            destinationPosition.y = 2.0f;

            StartCoroutine(HurdleMovement());
            stopFwd = false;
        }
        else if (!stopFwd && collidedObjectTag.Equals("HurdleMoveForward"))
        {
            // Stops any rise still in progress so the coroutine cannot pull the hurdle back after
            // the teleport.
            StopAllCoroutines();

            Vector3 defaultPosition = new Vector3(defaultX, -10.0f, transform.position.z);
            defaultPosition.z += offsetZ;
            transform.position = defaultPosition;

            ScaleWalls();
            stopFwd = true;
            UpdateSpeedAndScaleAmount();
        }
    }

    IEnumerator HurdleMovement()
    {
        while (Vector3.Distance(transform.position, destinationPosition) >= 0.05f)
        {
            transform.position = Vector3.MoveTowards(transform.position, destinationPosition, movementSpeed * Time.deltaTime);
            yield return null;
        }

        transform.position = destinationPosition;
    }
}
