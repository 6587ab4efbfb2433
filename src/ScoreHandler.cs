/*
 * Keeps the running score and shows it, and speeds up the camera and both balls each time the
 * score lands on a multiple of 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreHandler : MonoBehaviour {

	int currentScore;
	public Text scoreText;		// Score Text

	// Update Speed for all objects
	public CameraMovement cameraMovementScript;
	public WallHurdleScript leftWallHurdleScript, rightWallHurdleScript;
	public Ball leftBallScript, rightBallScript;
	public GemScript gemScript;

	// Use this for initialization
	void Start () {
	
		InitializeVariables ();
	}

	void InitializeVariables() {
	
		currentScore = 0;
	}

	public void IncrementScore(int incrementAmount) {

		currentScore = currentScore + incrementAmount;

		UpdateScoreText ();

		// Only exact multiples count: from 4, a gem worth 3 gives 7 and no speedup, while a marker
		// worth 1 from 4 gives 5 and triggers it.
		if (currentScore % 5 == 0) {
			cameraMovementScript.UpdateSpeed ();
			leftBallScript.UpdateSpeed ();
			rightBallScript.UpdateSpeed ();
		}
	}

	void UpdateScoreText() {

		scoreText.text = currentScore.ToString ();
	}

	public int GetCurrentScore() {

		return currentScore;
	}
}
