/*
 * Moves the camera forward at movementSpeed units per second while the game runs, and raises that
 * speed each time ScoreHandler calls UpdateSpeed.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	bool gameState;
	float movementSpeed;
	public Ball ballHandler;

	// Use this for initialization
	void Start () {
		movementSpeed = 10f;
		gameState = false;
	}

	// Update is called once per frame
	void Update () {

		if (gameState) {
			transform.Translate (Vector3.forward * movementSpeed * Time.deltaTime);
		}
	}

	public void SetGameState (bool value) {
		gameState = value;
	}

	public void UpdateSpeed() {

		// Increments shrink as speed grows: 10 to 15 in steps of 1, then 0.75 until 25.5, then 0.5
		// with no ceiling.
		if (movementSpeed < 15f) {
			movementSpeed = movementSpeed + 1f;
		}
		else if (movementSpeed < 25f) {
			movementSpeed = movementSpeed + 0.75f;
		}
		else {
			movementSpeed = movementSpeed + 0.5f;
		}
	}
}
