/*
 * Moves one wall hurdle within its lane. The tag chooses an x band on its side of the centre, a
 * HurdleMoveUp trigger raises it to y 1 at a speed drawn from a range, and a HurdleMoveForward
 * trigger hides it again at a new random x, 50 units further along z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HurdleScript : MonoBehaviour {

	float leftRange, rightRange;
	float movementSpeed, offsetZ, movementSpeedLowerRange, movementSpeedUpperRange;
	Vector3 destinationPosition;

	// Use this for initialization
	void Start () {
		InitializeVariables ();
	}

	void InitializeVariables() {

		// Initialize Randomizer range
		if (gameObject.tag.Equals ("RightHurdle")) {
			leftRange = 1.75f;
			rightRange = 8.2f;
		} else {
			leftRange = -8.2f;
			rightRange = -1.75f;
		}

		offsetZ = 50f;

		Vector3 position = transform.position;
		position.x = UnityEngine.Random.Range (leftRange, rightRange);
		transform.position = position;

		movementSpeedLowerRange = 20f;
		movementSpeedUpperRange = 30f;
	}

	/// <summary>
	/// Moves the speed window up by 7 per call, from 20 to 30, then 27 to 37.
	/// </summary>
	public void IncreaseMovementSpeed() {
		movementSpeedLowerRange = movementSpeedLowerRange + 7f;
		movementSpeedUpperRange = movementSpeedUpperRange + 7f;
	}

	IEnumerator HurdleMovement() {

		// The speed is drawn once per rise, so each hurdle rises at its own steady rate.
		movementSpeed = UnityEngine.Random.Range (movementSpeedLowerRange, movementSpeedUpperRange);

		while (Vector3.Distance(transform.position, destinationPosition) >= 0.05f) {
			transform.position = Vector3.MoveTowards (transform.position, destinationPosition, movementSpeed * Time.deltaTime);
			yield return null;
		}

		transform.position = destinationPosition;
	}

	void OnTriggerEnter(Collider collidedObject) {

		string tag = collidedObject.tag;

		if (tag.Equals ("HurdleMoveUp")) {

			destinationPosition = transform.position;
			destinationPosition.y = 1f;

			StartCoroutine (HurdleMovement ());
		}
		else if (tag.Equals ("HurdleMoveForward")) {

			// Cancels any rise still in progress so the hurdle is not pulled back up after it is
			// recycled.
			StopAllCoroutines ();
			Vector3 position = new Vector3(UnityEngine.Random.Range(leftRange, rightRange), -10f, transform.position.z);
			position.z = position.z + offsetZ;
			transform.position = position;
		}
	}
}
