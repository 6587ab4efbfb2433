/*
 * Runs the title screen before play begins. Start reads the high score, wires the shop and share
 * buttons, decides whether to show a rate dialog or an ad, and animates the two hand hints and a
 * blinking prompt. StartGame, refused while the rate dialog is open, stops those animations,
 * reveals the gameplay objects, spawns the track through GameInitialization and sets the camera
 * moving. The RateCounter and RateOrAd keys in PlayerPrefs carry the rate-or-ad cycle across scene
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour {

	public GameObject collidersObjects, hurdlesObject, gemObject, hideOnStart, showOnStart;
	bool gameStarted;
	public CameraMovement cameraMovementScript;
	public GameInitialization gameInitializationScript;	// Common
	public Text highScoreText, tapToStartText;
	public Button shopButton, shareButton;

	Vector3 leftDestination, rightDestination;
	public GameObject leftHand, rightHand;
	float leftLeftRange,leftRightRange,rightLeftRange,rightRightRange;

	public GameObject rateDialogBox;
	int rateCounter;	// If 3, show rate dialog box
	public Button rateNow, rateLater, rateNever;
	// RateOrAd:
	// If 0, show Rate
	// If 1, show Ad
	// If -1, just show Ad

	bool askedToRate;

	/// <summary>
	/// Called once per Start: the stored counter goes 0, 1, 2, 3, and on the call that finds 3 it
	/// resets to 0 and acts, so the dialog or an ad comes on every fourth load.
	/// </summary>
	public void CheckRateHandler() {

		rateCounter = PlayerPrefs.GetInt ("RateCounter", 0);

		if (rateCounter == 3) {

			PlayerPrefs.SetInt ("RateCounter", 0);

			int rateOrAd = PlayerPrefs.GetInt ("RateOrAd", 0);

			// RateOrAd 0 shows the dialog and sets 1; the next turn, finding 1, shows an ad and
			// sets 0 again; -1 means the player chose to rate or declined for good, so every turn
			// is an ad and the value stays -1.
			if (rateOrAd == 0) {

				PlayerPrefs.SetInt ("RateOrAd", 1);

				askedToRate = true;

				rateNow.onClick.AddListener (RateApp);
				rateLater.onClick.AddListener (RateLater);
				rateNever.onClick.AddListener (RateNever);

				rateDialogBox.SetActive (true);
			}
			else {

				if (rateOrAd != (-1)) {
					PlayerPrefs.SetInt ("RateOrAd", 0);
				}

				AdManager.Instance.ShowInterstitialAd();
			}
		}
		else {

			PlayerPrefs.SetInt ("RateCounter", rateCounter + 1);
		}
	}

	void RateApp() {

		// Opens the app's store page by its bundle identifier, then stops future rate prompts by
		// storing -1.
		Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);

		PlayerPrefs.SetInt ("RateOrAd", -1);

		askedToRate = false;
		rateDialogBox.SetActive (false);
	}

	void RateNever() {

		PlayerPrefs.SetInt ("RateOrAd", -1);

		askedToRate = false;
		rateDialogBox.SetActive (false);
	}

	void RateLater() {

		// Leaves RateOrAd unchanged, so the dialog comes back in a later cycle.
		askedToRate = false;
		rateDialogBox.SetActive (false);
	}

	// Use this for initialization
	void Start () {

		InitializeVariables ();
		CheckRateHandler ();

		StartCoroutine (RightHand ());
		StartCoroutine (LeftHand ());
		StartCoroutine (BlinkText ());

		AdManager.Instance.ShowBannerAdTop();
	}

	void InitializeVariables() {

		askedToRate = false;

		gameStarted = false;

		highScoreText.text = PlayerPrefs.GetInt ("HighScore", 0).ToString ();

		shopButton.onClick.AddListener (GotoGemsShop);
		shareButton.onClick.AddListener (ShareGame);

		leftDestination = leftHand.transform.position;
		rightDestination = rightHand.transform.position;

		leftLeftRange = -7f;
		leftRightRange = -1f;
		rightLeftRange = 1f;
		rightRightRange = 7f;
	}

	public void StartGame() {

		// While the rate dialog is open the start gesture does nothing, so play cannot begin
		// beneath it.
		if (askedToRate) {
			return;
		}

		// Stops both hand loops and the blinking prompt before the hands are hidden.
		StopAllCoroutines ();
		leftHand.SetActive (false);
		rightHand.SetActive (false);

		gameStarted = true;

		rateDialogBox.SetActive (false);
		collidersObjects.SetActive (true);
		hurdlesObject.SetActive (true);
		gemObject.SetActive (true);
		hideOnStart.SetActive (false);

		gameInitializationScript.InitializeScene ();	// Common

		cameraMovementScript.SetGameState (true);
		showOnStart.SetActive (true);
		AdManager.Instance.ClearBannerAds ();
	}

	public void GotoGemsShop() {
		SceneManager.LoadScene ("GemShop");
	}

	public void ShareGame() {
		string l_shareSubject = "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
		new NativeShare().SetText(l_shareSubject).Share();
	}

	public IEnumerator RightHand() {

		while (true) {

			// Exact float test works because the hand is snapped onto the destination after each move.
			if (rightDestination.x == rightRightRange) {
				rightDestination.x = rightLeftRange;
			}
			else {
				rightDestination.x = rightRightRange;
			}

			while (Vector3.Distance (rightHand.transform.position, rightDestination) >= 0.05f) {
				// At 5 units per second, one sweep across the 6-unit range takes about 1.2
				// seconds.
				rightHand.transform.position = Vector3.MoveTowards (rightHand.transform.position, rightDestination, 5f * Time.deltaTime);
				yield return null;
			}

			// Snapping onto the target after the approach loop, which stops within 0.05, is what
			// lets the exact test above match next time.
			rightHand.transform.position = rightDestination;

			yield return null;
		}
	}

	public IEnumerator LeftHand() {

		while (true) {

			// Same toggle for the left hand, between x -7 and -1.
			if (leftDestination.x == leftLeftRange) {
				leftDestination.x = leftRightRange;
			}
			else {
				leftDestination.x = leftLeftRange;
			}
				
			while (Vector3.Distance (leftHand.transform.position, leftDestination) >= 0.05f) {
				leftHand.transform.position = Vector3.MoveTowards (leftHand.transform.position, leftDestination, 5f * Time.deltaTime);
				yield return null;
			}

			leftHand.transform.position = leftDestination;

			yield return null;
		}
	}

	public IEnumerator BlinkText() {

		while (true) {
			tapToStartText.text = string.Empty;
			yield return new WaitForSeconds (0.4f);
			tapToStartText.text = "Swipe to Start";
			yield return new WaitForSeconds (0.85f);
		}
	}
}
