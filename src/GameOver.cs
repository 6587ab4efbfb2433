/*
 * Runs the game-over flow and the paid continue. GameOverF halts the camera, both balls and the
 * sprite mover, stores a new high score in PlayerPrefs, fills in the menu and shows it after a
 * short pause. SaveMe spends gems to bring the balls back, or opens the gem shop when there are
 * too few. The camera stays stopped until ResumeGame is called from the resume touch area, so play
 * resumes in two steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

	public Ball leftBall, rightBall;					// Common
	public CameraMovement forwardMovement;				// Common
	public SpriteMovement spriteMovementScript;			// Common (Path: LMT)

	public GameObject gameOverMenu, menuToHide, resumeObject;	// Touch Circle for LMT
	public Text highScoreText, currentScoreText;
	public Text saveMeGemsText, tapToStartText;
	public Text gameOverTitleLeft, gameOverTitleRight;
	public Button saveMeButton, homeButton, resumeButton;

	public ScoreHandler scoreHandlerScript;				// Common
	public GemHandler gemHandlerScript;					// Common
	public GameInitialization gameInitializationScript;	// Common

	int gemsToSave;

	// Use this for initialization
	void Start () {

		InitializeStuff ();
	}

	void InitializeStuff() {

		gemsToSave = 5;
		homeButton.onClick.AddListener (GoToHome);
		saveMeButton.onClick.AddListener (SaveMe);
	}

	public void GameOverF(){

		Color leftColor = gameInitializationScript.GetLeftColor ();
		Color rightColor = gameInitializationScript.GetRightColor ();

		// The colors are crossed: the left side's color goes on the save button and the right
		// title, and the right side's color goes on the home button and the left title.
		saveMeButton.GetComponent<Image>().color = leftColor;	// Touch Screen
		gameOverTitleRight.color = leftColor;

		homeButton.GetComponent<Image>().color = rightColor;
		gameOverTitleLeft.color = rightColor;

		forwardMovement.SetGameState (false);

		leftBall.SetGameState (false);
		rightBall.SetGameState (false);

		spriteMovementScript.SetGameState(false);		// For LMT

		// HighScore defaults to 0 when it was never saved, so any positive score is stored on the
		// first game over.
		int highScore = PlayerPrefs.GetInt ("HighScore", 0);
		int currentScore = scoreHandlerScript.GetCurrentScore ();

		if (highScore < currentScore) {	// Update High Score
			highScore = currentScore;
			PlayerPrefs.SetInt ("HighScore", highScore);	// Store Updated High Score
		}

		currentScoreText.text = currentScore.ToString ();
		highScoreText.text = highScore.ToString ();
		saveMeGemsText.text = "x" + gemsToSave.ToString ();

		StartCoroutine (PauseBeforeMenu ());
	}

	public IEnumerator PauseBeforeMenu () {

		yield return new WaitForSeconds (0.25f);

		// The in-game HUD is swapped for the menu only after the 0.25 second wait, giving the
		// explosion a moment on screen.
		menuToHide.gameObject.SetActive(false);
		gameOverMenu.gameObject.SetActive(true);
	}			

	public void GoToHome() {
		SceneManager.LoadScene ("Game");
	}

	public void SaveMe() {
		// Insufficient Gems --> Go to Gem Shop
		if (gemHandlerScript.GetGems () < gemsToSave) {
			SceneManager.LoadScene ("GemShop");
		} else {	// Sufficient Gems for SaveMe
			gemHandlerScript.UpdateGems (-gemsToSave);	// Decrement Gems, save to storage

			gameOverMenu.gameObject.SetActive(false);
			menuToHide.gameObject.SetActive(true);
			resumeObject.gameObject.SetActive(true);	// Activate Resume
			StartCoroutine (BlinkText ());				// Start blinking Text

			// Only the balls and the sprite mover restart here; forward camera motion waits for
			// ResumeGame.
			leftBall.SetGameState (true);
			rightBall.SetGameState (true);

			spriteMovementScript.SetGameState (true);	// For LMT

			// Each continue costs 5 more than the last: 5, then 10, then 15 gems.
			gemsToSave = gemsToSave + 5;
		}
	}

	public void ResumeGame() {

		// This also ends the BlinkText loop that SaveMe started.
		StopAllCoroutines ();
		resumeObject.gameObject.SetActive (false);
		forwardMovement.SetGameState (true);
	}

	public IEnumerator BlinkText() {

		while (true) {
			tapToStartText.text = string.Empty;
			yield return new WaitForSeconds (0.4f);
			tapToStartText.text = "Tap to Resume";
			yield return new WaitForSeconds (0.85f);
		}
	}
}
