/*
 * Drives one of two rolling balls: it spins the ball each frame, reacts to trigger contacts with
 * score markers, gems and hurdles, and runs the game-over effects for its side. ScoreHandler
 * raises the spin through UpdateSpeed, and GameOver pauses or resumes the ball through
 * SetGameState. A hurdle hit calls GameOver here, which first notifies the GameOver script and
 * then plays this side's explosion. ballSide is fixed once in Start from the starting x position,
 * so the ball must already sit at its lane's x before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

	private float rotationSpeed;
	private bool gameState;

	public GameObject bonusTextView;
	public ScoreHandler scoreScript;
	public GemHandler gemHandlerScript;
	public GameOver gameOverScript;
	public ParticleSystem rightBallExplosionPS;
	public ParticleSystem leftBallExplosionPS;
	public ParticleSystem leftPS;
	public ParticleSystem rightPS;
	public ParticleSystem gemExplosion;

	int ballSide;

	// Use this for initialization
	void Start () {

		// Exact x of 5 selects side 0, which GameOver below pairs with rightBallExplosionPS; any
		// other x, such as -5, gives side 1.
		if (transform.position.x == 5f) {
			ballSide = 0;
		} else {
			ballSide = 1;
		}

		rotationSpeed = 15f;
		gameState = true;
		StartCoroutine (BallRotationCoroutine());
	}

	public void SetGameState(bool value) {

		gameState = value;

		// Resuming lifts the ball back to y 1.55, since GameOver drops it to y -10, and starts a
		// new rotation loop.
		if (value == true) {
			Vector3 newPosition = transform.position;
			newPosition.y = 1.55f;
			transform.position = newPosition;
			StartCoroutine (BallRotationCoroutine());
		}
		else {
			// The rotation loop also ends by itself because gameState is now false and its while
			// test fails on the next frame.
			StopCoroutine (BallRotationCoroutine());
		}
	}

	public void UpdateSpeed() {

		// Adds 2 per call below 25 and 1 per call below 35, then stops: 15, 17, 19, 21, 23, 25,
		// 26, up to 35.
		if (rotationSpeed < 25) {
			rotationSpeed = rotationSpeed + 2f;
		}
		else if (rotationSpeed < 35f) {
			rotationSpeed = rotationSpeed + 1f;
		}
	}

	IEnumerator BallRotationCoroutine() {

		while (gameState) {
			// The rotation is a fixed number of degrees per frame and is not scaled by
			// Time.deltaTime.
			transform.Rotate(Vector3.right * rotationSpeed);
			yield return null;
		}
	}

	public void GameOver() {

		gameOverScript.GameOverF ();

		if (ballSide == 0) {
			// The explosion is placed at the ball before the ball is moved away below.
			rightBallExplosionPS.transform.position = this.transform.position;
			rightBallExplosionPS.Play ();
		}
		else {
			leftBallExplosionPS.transform.position = this.transform.position;
			leftBallExplosionPS.Play ();
		}

		Vector3 ballPosition = this.transform.position;
		ballPosition.y = -10f;
		transform.position = ballPosition;
	}

	void OnTriggerEnter(Collider collidedObject) {

		string tag = collidedObject.tag;

		if (tag.Equals("ScoreIncrement")) {

			scoreScript.IncrementScore (1);
		}
		else if (tag.Equals("Gem")) {

			Vibration.Vibrate (50);

			// The explosion and bonus text appear 0.25 above the gem, and the gem is then parked
			// at y -10 out of view.
			gemExplosion.transform.position = new Vector3(collidedObject.transform.position.x, collidedObject.transform.position.y + 0.25f, collidedObject.transform.position.z);
			bonusTextView.transform.position = new Vector3(collidedObject.transform.position.x, collidedObject.transform.position.y + 0.25f, collidedObject.transform.position.z);
			collidedObject.transform.position = new Vector3 (collidedObject.transform.position.x, -10f, collidedObject.transform.position.z);
			gemExplosion.Play (true);

			scoreScript.IncrementScore (3);
			gemHandlerScript.UpdateGems (1);
		}
		else if (tag.Equals("Hurdle")) {

			Vibration.Vibrate (100);

			bonusTextView.transform.position = new Vector3(collidedObject.transform.position.x, -10f, collidedObject.transform.position.z);
			// The hurdle's grandparent, the whole obstacle group, is dropped to y -10 before the
			// game ends.
			collidedObject.transform.parent.gameObject.transform.parent.gameObject.transform.position = new Vector3(collidedObject.transform.position.x, -10f, collidedObject.transform.position.z);
			GameOver ();
		}
	}
}
