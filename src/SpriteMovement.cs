using UnityEngine;

/// <summary>
/// Steers each ball sideways by the horizontal drag of a touch on its own half of the screen.
/// touchMapping records which ball each of up to two touches drives.
/// </summary>
public class SpriteMovement : MonoBehaviour
{
    public GameObject leftBall, rightBall;
    int touchMapping;
    Vector3 oldLeftPosition, currentLeftPosition, oldRightPosition, currentRightPosition;
    float rightRightRange, rightLeftRange, leftRightRange, leftLeftRange, smoothingFactor;
    bool keepGoing;

    void Start()
    {
        InitializeVariables();
    }

    void Update()
    {
        MoveBall();
    }

    void InitializeVariables()
    {
        //touchMapping of 0 => Both touches are on their assigned ball
        //touchMapping of 1 => Both touches are on opposite balls
        //touchMapping of 2 => Both touches are on the same ball
        //touchMapping of 3 => Neither touch is on its own ball
        touchMapping = -1;
        oldLeftPosition = leftBall.transform.position;
        oldRightPosition = rightBall.transform.position;

        // The right ball's x stays within [0.5, 8] and the left ball's within [-8, -0.5], so the
        // balls never cross the centre.
        rightRightRange = 8.0f;
        rightLeftRange = 0.5f;

        leftRightRange = -0.5f;
        leftLeftRange = -8.0f;

        //The higher the smoothingFactor, the more precise the movement of the balls is
        //The lower the smoothingFactor, the slower the movement of the balls is
        smoothingFactor = 50.0f;

        keepGoing = true;
    }

    public void SetGameState(bool gameState)
    {
        keepGoing = gameState;
    }

    /// <summary>
    /// Integer division sets the midpoint, and a touch exactly on it counts as left. For example,
    /// at width 1081 the split is at x = 540.
    /// </summary>
    int GetTouchSide(Touch touch)
    {
        //0 means you're on the right half of the screen
        if (touch.position.x > Screen.width / 2)
            return 0;
        else //1 means you're on the left half of the screen
            return 1;
    }

    void MoveBall()
    {
        // While stopped, touch phases are skipped entirely, so touchMapping keeps its last value.
        if (!keepGoing)
            return;
        if (Input.touchCount > 0)
        {
            Touch firstTouch = Input.GetTouch(0);

            if (firstTouch.phase == TouchPhase.Began)
            {
                // A new first touch sets the mapping from its own side and stores its pixel
                // position as the start of the drag.
                touchMapping = GetTouchSide(firstTouch);

                if (touchMapping == 0)
                    oldRightPosition = firstTouch.position;
                else
                    oldLeftPosition = firstTouch.position;
            }
            else if (firstTouch.phase == TouchPhase.Moved)
            {
                // With mapping 2, the first touch drives the right ball.
                if (touchMapping == 0 || touchMapping == 2)
                    RightBallMovement(firstTouch);
                else
                    LeftBallMovement(firstTouch);
            }
            else if (firstTouch.phase == TouchPhase.Ended)
            {
                if (touchMapping == 0 || touchMapping == 1) //Both touches are where they need to be
                    touchMapping = -1;
                else if (touchMapping == 2) //If both touches were on the same spot, for odd number of frames pass
                    touchMapping = 1;
                else if (touchMapping == 3) //If one touch was mapped to the wrong ball for an odd number of frames, then basically, reset the entire thing
                    touchMapping = 0;
            }

            if (Input.touchCount > 1)
            {
                Touch secondTouch = Input.GetTouch(1);

                if (secondTouch.phase == TouchPhase.Began)
                {
                    // A second touch on the left while the first is on the right is recorded as
                    // mapping 2. Its position becomes the left drag start.
                    if (touchMapping == 0 && GetTouchSide(secondTouch) == 1) //There were two touches, you put your second touch on the wrong one (first touch was on the right side)
                    {
                        touchMapping = 2;
                        oldLeftPosition = secondTouch.position;
                    }
                    else if (touchMapping == 1 && GetTouchSide(secondTouch) == 0) //There were two touches, you put your second touch on the wrong one (first touch was on the left side)
                    {
                        touchMapping = 3;
                        oldRightPosition = secondTouch.position;
                    }
                }
                else if (secondTouch.phase == TouchPhase.Moved)
                {
                    if (touchMapping == 2) //The mapping is wrong, hence you must swap the left and right
                        LeftBallMovement(secondTouch); //This makes it so that you can start rolling the sphere on the ball you originally had your first touch on before, reaping the benefits for an even number of frames
                    else if (touchMapping == 3) //The mapping is wrong, hence you must swap the right and left
                        RightBallMovement(secondTouch);
                }
                else if (secondTouch.phase == TouchPhase.Ended)
                {
                    // When the second touch lifts, a crossed mapping falls back to the first touch's
                    // own side; any other mapping stays.
                    if (touchMapping == 2)
                        touchMapping = 0;
                    else if (touchMapping == 3)
                        touchMapping = 1;
                }
            }
        }
    }

    //We need to use the global frame of reference for ball movement because
    //interpolation creates different magnitudes of forces across the local reference frame (due to the way the sphere is mapped)
    void RightBallMovement(Touch touch)
    {
        // A touch that has crossed to the other half is ignored and the old position is kept. On
        // return, the delta spans the whole excursion.
        if (touch.position.x < Screen.width / 2)
            return;

        currentRightPosition = touch.position;

        // Pixels are divided into world units. For example, a 100 px drag moves the ball 100 / 50
        // = 2 units.
        float newBallPosition = rightBall.transform.position.x + ((currentRightPosition.x - oldRightPosition.x) / smoothingFactor);

        // A step that would leave the range is dropped rather than clamped.
        if ((newBallPosition <= rightRightRange) && (newBallPosition >= rightLeftRange))
            rightBall.transform.position = new Vector3(newBallPosition, rightBall.transform.position.y, rightBall.transform.position.z);

        // Storing the current position keeps the next delta per-frame, so a dropped step is never
        // replayed.
        oldRightPosition = currentRightPosition;
    }

    void LeftBallMovement(Touch touch)
    {
        if (touch.position.x > Screen.width / 2)
            return;

        currentLeftPosition = touch.position;

        float newBallPosition = leftBall.transform.position.x + ((currentLeftPosition.x - oldLeftPosition.x) / smoothingFactor);

        if ((newBallPosition <= leftRightRange) && (newBallPosition >= leftLeftRange))
            leftBall.transform.position = new Vector3(newBallPosition, leftBall.transform.position.y, leftBall.transform.position.z);

        oldLeftPosition = currentLeftPosition;
    }
}
