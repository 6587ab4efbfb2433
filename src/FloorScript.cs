/*
 * Recycles a floor tile: on contact with a FloorMoveForward trigger it snaps back to its lane at y
 * 0 and moves 50 units further along z.
 */
using UnityEngine;

public class FloorScript : MonoBehaviour {

	float xCoordinate, movementSpeed, offsetZ;
	Vector3 destinationPosition;
	bool shouldMoveUp;

	// Use this for initialization
	void Start () {
		InitializeVariables();
	}

	void InitializeVariables() {

		// The tag picks the lane x, 5 for right and -5 for left, matching the x values
		// GameInitialization spawns floors at.
		if (gameObject.tag.Equals ("RightFloor")) {
			xCoordinate = 5f;
		}
		else {
			xCoordinate = -5f;
		}

		offsetZ = 50;
		shouldMoveUp = false;
	}

	void OnTriggerEnter(Collider collidedObject) {

		string tag = collidedObject.tag;

		if (tag.Equals ("FloorMoveForward")) {

			// Any running coroutines are halted before the tile is repositioned.
			StopAllCoroutines ();
			Vector3 position = new Vector3 (xCoordinate, 0f, transform.position.z);
			position.z = position.z + offsetZ;
			transform.position = position;

			shouldMoveUp = true;
		}
	}
}
