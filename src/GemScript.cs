/*
 * Moves a recycled gem along the track. Start places it at a random x; a GemMoveUp trigger may
 * raise it into view and spin it, and a GemMoveForward trigger hides it again, moves it 70 units
 * ahead and speeds up its rise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GemScript : MonoBehaviour {

	float leftRange,rightRange,offsetZ,movementSpeed;
	Vector3 destinationPosition;
	Coroutine motionCoroutine;

	// Use this for initialization
	void Start () {
		InitializeVariables ();
		RandomizePosition ();
	}

	void InitializeVariables() {

		leftRange = -8f;
		rightRange = 8f;
		offsetZ = 70f;
		movementSpeed = 25f;
	}

	void RandomizePosition() {

		float xCoordinate = UnityEngine.Random.Range(leftRange,rightRange);
		Vector3 position = transform.position;
		position.x = xCoordinate;
		transform.position = position;
	}

	public void UpdateSpeed() {
		movementSpeed = movementSpeed + 2f;
	}

	void OnTriggerEnter(Collider collidedObject) {

		string tag = collidedObject.tag;

		if (tag.Equals ("GemMoveUp")) {

			// Integer Range(0, 3) yields 0, 1 or 2, so the gem rises on one pass in three and
			// otherwise stays hidden.
			if (UnityEngine.Random.Range (0, 3) == 0) {		// 1/3 chance

				destinationPosition = transform.position;
				destinationPosition.y = 2f;
				StartCoroutine (GemMovement ());
				StartCoroutine (GemRotation ());
			}
		}
		else if (tag.Equals ("GemMoveForward")) {
			
			// Stops the rise and the endless spin before hiding the gem again at y -10.
			StopAllCoroutines ();
			Vector3 position = new Vector3 (0f, -10f, transform.position.z);
			position.x = UnityEngine.Random.Range(leftRange,rightRange);
			position.z = position.z + offsetZ;
			transform.position = position;

			// Each recycle raises the rise speed by 2: 25, 27, 29, and so on.
			UpdateSpeed ();
		}
	}

	IEnumerator GemMovement() {
	
		while (Vector3.Distance(transform.position, destinationPosition) >= 0.05f) {
			transform.position = Vector3.MoveTowards (transform.position, destinationPosition, movementSpeed * Time.deltaTime);
			yield return null;
		}

		// Snaps exactly onto y 2 once within 0.05 of it.
		transform.position = destinationPosition;
	}

	IEnumerator GemRotation() {

		int selectDirection = UnityEngine.Random.Range (0, 3);
		int direction = 0;
		// Integer Range gives a spin of 2 to 7 degrees per frame, with a random direction of +1 or
		// -1.
		int rotationSpeed = UnityEngine.Random.Range(2, 8);

		if (UnityEngine.Random.Range (0, 2) == 0) {
			direction = 1;
		} else {
			direction = -1;
		}

		while (true) {
			transform.Rotate(Vector3.up * rotationSpeed * direction);
			yield return null;
		}
	}
}
