/*
 * Plays the whole game through Player.Boot and Player.Do, then checks the console lines the
 * libraries print and the objects the engine keeps. The constructor deletes playerprefs.txt and
 * redirects Console to a StringWriter, so each test starts with no stored scores, gems or counters
 * and captures every ad, vibrate, open and share line. Run clears that writer before its commands,
 * so it returns only what they printed, and Boot resets the engine before running its commands.
 * Helpers set positions directly, so the next frame's overlap check fires OnTriggerEnter without
 * the game having to play up to a collision.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: the tests take turns.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test boots the player anew, on fresh stored values, and plays it through Player.Do.
/// </summary>
public class GameTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test captures its output in its own
	/// writer.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		// PlayerPrefs reads and writes this file, and File.Delete does nothing when the file is
		// absent, so the first test needs no setup.
		File.Delete ("playerprefs.txt");
		Console.SetOut (output);
	}

	string Run (params string[] lines) {

		// The writer keeps everything printed earlier in the test, so it is cleared here to return
		// only the lines these commands produce.
		output.GetStringBuilder ().Clear ();
		foreach (string line in lines)
			Player.Do (line);
		return output.ToString ();
	}

	string Boot (params string[] lines) {
		// The Loader scene is built now; the switch to Game happens only during the frames that
		// the following wait commands run.
		Player.Boot ();
		return Run (lines);
	}

	string Play () {
		// A wait of 0.1 is six frames, which lets the loader switch to Game and run every Start;
		// 0.05 rounds to three frames after the tap.
		return Boot ("wait 0.1", "tap startArea", "wait 0.05");
	}

	static string[] Lines (string text) {
		return text.Split (new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static Transform At (string name) {
		// GameObject.Find skips inactive objects, so asking for a hidden one throws a
		// NullReferenceException here.
		return GameObject.Find (name).transform;
	}

	static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	static T[] All<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType<T> ();
	}

	static float Sum (Color c) {
		return c.r + c.g + c.b;
	}

	// An idle single-block hurdle or the scene's gem on a ball: they touch in the next frame.
	static void HurdleOn (string ball) {
		// blockPivot and block sit at local zero under the root, so the Hurdle box lands on the
		// ball's centre; both boxes are 1 wide, so they overlap.
		All<HurdleScript> ()[0].transform.position = At (ball).position;
	}

	static void GemOn (string ball) {
		// gemObject has scale 1 and the tag Gem, so setting its position on the ball is enough to
		// make them overlap.
		At ("gemObject").position = At (ball).position;
	}

	// A gem on the left ball, then a crash of the right one: a score of 3.
	void CrashWithThree () {
		GemOn ("leftBall");
		// Three frames let the gem contact finish before the crash, so its points are counted.
		Run ("wait 0.05");
		HurdleOn ("rightBall");
	}

	// Out of reach of every hurdle and gem.
	static void LiftBalls () {
		foreach (Ball ball in All<Ball> ())
			ball.transform.position = new Vector3 (ball.transform.position.x, 50f, ball.transform.position.z);
	}

	void Steer (float right, float left, params string[] touches) {
		Run (touches);
		Assert.Equal (right, At ("rightBall").position.x);
		Assert.Equal (left, At ("leftBall").position.x);
	}

	// One test a job of JOBS.md.

	[Fact]
	public void LaunchOpensTheGameSceneAndKeepsTheAdManager () {

		string shown = Boot ("wait 0.1", "look");
		Assert.Contains ("ad: init", shown);
		Assert.Contains ("ad: interstitial loaded", shown);
		Assert.Contains ("scene: Game", shown);
		// Engine.Load drops every root object that DontDestroyOnLoad has not marked, so loader
		// still existing in Game shows it was kept.
		Assert.Same (AdManager.Instance, Find<AdManager> ("loader"));
	}

	[Fact]
	public void StartScreenShowsBestHandsBlinkAndTopBanner () {

		PlayerPrefs.SetInt ("HighScore", 42);
		string shown = Boot ("wait 1", "look");
		Assert.Contains ("highScoreText: 42", shown);
		Assert.Contains ("tapToStartText: Swipe to Start", shown);
		Assert.Contains ("ad: banner Banner TOP_CENTER", shown);
		// Lines matches whole lines, so this finds the prompt with empty text and not the start of
		// "Swipe to Start".
		Assert.Contains ("tapToStartText: ", Lines (Run ("wait 0.4", "look")));

		// A wait of 0.02 rounds to one frame, so these 180 samples cover 180 frames, three seconds
		// of play.
		var hands = Enumerable.Range (0, 180).Select (i => {
			Run ("wait 0.02");
			return (right: At ("rightHand").position.x, left: At ("leftHand").position.x);
		}).ToArray ();
		Assert.Equal (1f, hands.Min (h => h.right));
		Assert.Equal (7f, hands.Max (h => h.right));
		Assert.Equal (-7f, hands.Min (h => h.left));
		Assert.Equal (-1f, hands.Max (h => h.left));
	}

	[Fact]
	public void LanesGetTwoPalettesOfLightMediumAndDarkShades () {

		Boot ("wait 0.1");
		GameInitialization lanes = Find<GameInitialization> ("game");
		Assert.NotEqual (lanes.GetLeftColor (), lanes.GetRightColor ());
		foreach (var (wall, floor, ball, particles, explosion, title, colour) in new[] {
			(lanes.leftWallMaterial, lanes.leftFloorMaterial, lanes.leftBallMaterial, lanes.leftBallPS, lanes.leftExplosionPS, lanes.titleLeft, lanes.GetLeftColor ()),
			(lanes.rightWallMaterial, lanes.rightFloorMaterial, lanes.rightBallMaterial, lanes.rightBallPS, lanes.rightExplosionPS, lanes.titleRight, lanes.GetRightColor ()) }) {
			Assert.True (Sum (wall.color) > Sum (floor.color) && Sum (floor.color) > Sum (ball.color));
			Assert.Equal (ball.color, particles.startColor);
			Assert.Equal (ball.color, explosion.startColor);
			Assert.Equal (wall.color, title.color);
			Assert.Equal (floor.color, colour);
		}
	}

	[Fact]
	public void RateDialogBlocksPlayAndRateNowOpensTheStore () {

		PlayerPrefs.SetInt ("RateCounter", 3);
		Boot ("wait 0.1", "tap startArea");
		Assert.NotNull (GameObject.Find ("rateDialogBox"));
		Assert.NotNull (GameObject.Find ("hideOnStart"));
		Assert.Contains ("open market://details?id=com.example.twolaneballs", Run ("tap rateNow"));
		Assert.Null (GameObject.Find ("rateDialogBox"));
		Assert.Equal (-1, PlayerPrefs.GetInt ("RateOrAd", 0));
	}

	[Fact]
	public void StartAreaStartsPlay () {

		string shown = Play ();
		Assert.Contains ("ad: banners removed", shown);
		Assert.Null (GameObject.Find ("leftHand"));
		Assert.Null (GameObject.Find ("rightHand"));
		Assert.Null (GameObject.Find ("hideOnStart"));
		// The prefab floors sit under the inactive prefabs holder, where FindObjectsOfType cannot
		// see them, so only the clones placed for play are counted.
		Assert.Equal (9, All<FloorScript> ().Count (f => f.tag == "RightFloor"));
		Assert.Equal (9, All<FloorScript> ().Count (f => f.tag == "LeftFloor"));
		Assert.Equal (6, All<WallHurdleScript> ().Count (w => w.tag == "RightHurdle"));
		Assert.Equal (6, All<WallHurdleScript> ().Count (w => w.tag == "LeftHurdle"));
		// Clones keep their original's name, so "gem" matches the clones of the prefab and not the
		// scene's gemObject.
		Assert.Equal (6, All<GemScript> ().Count (g => g.gameObject.name == "gem"));
		Assert.True (At ("camera").position.z > 0f);
		Assert.Contains ("gemsText: x100", Run ("look"));
	}

	[Fact]
	public void DragMovesEachBallByPixelsOverFifty () {

		Play ();
		// 800 to 900 is a 100 px drag, which moves the right ball from 5 to 7. In the third call
		// the right finger moves -50 and the left +50, one unit each, which gives 6 and -6.
		Steer (7f, -5f, "touch began 800 900", "touch moved 900 900");
		Steer (7f, -7f, "touch ended 900 900", "touch began 200 900", "touch moved 100 900");
		Steer (6f, -6f, "touch ended 100 900", "touch began 900 900", "touch moved 900 900 began 100 900", "touch moved 850 900 moved 150 900");
	}

	[Fact]
	public void WorldMovesOnAroundTheSpinningBalls () {

		Play ();
		LiftBalls ();
		WallHurdleScript first = All<WallHurdleScript> ().First (w => w.transform.position.z == 30f);
		float gap = first.leftWall.transform.localScale.x, spin = At ("rightBall").eulerAngles.x;

		// 6 seconds is 360 frames.
		Run ("wait 6");
		Assert.True (At ("camera").position.z > 55f);
		Assert.True (At ("rightBall").eulerAngles.x > spin);
		Assert.Contains (All<FloorScript> (), f => f.transform.position.z == 55f);
		Assert.Equal (new Vector3 (5f, -10f, 100f), first.transform.position);
		Assert.NotEqual (gap, first.leftWall.transform.localScale.x);
		Assert.Contains (All<WallHurdleScript> (), w => w.transform.position.y == 2f);
		Assert.Contains (All<GemScript> (), g => g.transform.position.z == 106f);
		Assert.All (All<HurdleScript> (), h => Assert.Equal (95f, h.transform.position.z));

		// That gem jumped ahead once, so it rises at 27 a second, not 25, when it rises.
		GemScript gem = All<GemScript> ().First (g => g.transform.position.z == 106f);
		float y;
		// Contacts fires only for pairs that were apart in the last frame, so each round parks the
		// gem far above for a frame before putting it back on GemMoveUp. The loop repeats until a
		// frame shows the gem rising.
		do {
			gem.transform.position = new Vector3 (0f, 50f, 0f);
			Run ("wait 0.02");
			gem.transform.position = At ("GemMoveUp").position;
			y = gem.transform.position.y;
			Run ("wait 0.02");
		} while (gem.transform.position.y == y);
		// One frame at 27 a second is 0.45, compared to four decimals.
		Assert.Equal (27f / 60f, gem.transform.position.y - y, 4);
	}

	[Fact]
	public void PassingAHurdleAddsOneForEachBall () {

		Play ();
		// With zero width, each wall box shrinks onto its pivot 5 from the lane's centre and
		// misses the ball there, while the 10-wide score box still crosses the lane.
		foreach (WallHurdleScript walls in All<WallHurdleScript> ().Where (w => w.transform.position.z == 30f))
			walls.leftWall.transform.localScale = walls.rightWall.transform.localScale = new Vector3 (0f, 1f, 1f);
		// One for each ball.
		Assert.Contains ("scoreText: 2", Run ("wait 3.2", "look"));
	}

	[Fact]
	public void GemVibratesExplodesAndAddsScoreAndGem () {

		Play ();
		GemOn ("rightBall");
		Vector3 gem = At ("gemObject").position;
		string shown = Run ("wait 0.05", "look");
		Assert.Contains ("vibrate 50 ms", shown);
		Assert.Contains ("scoreText: 3", shown);
		Assert.Contains ("gemsText: x101", shown);
		Assert.Equal (101, PlayerPrefs.GetInt ("CurrentGems", 0));
		Assert.Equal (-10f, At ("gemObject").position.y);
		Assert.Equal (gem.y + 0.25f, At ("gemExplosion").position.y);
	}

	[Fact]
	public void CrashStopsPlayAndShowsTheMenu () {

		Play ();
		CrashWithThree ();
		string shown = Run ("wait 0.02");
		Assert.Contains ("vibrate 100 ms", shown);
		Assert.Equal (-10f, At ("rightBall").position.y);
		Assert.Equal (1.55f, At ("rightExplosionPS").position.y);
		Assert.Equal (3, PlayerPrefs.GetInt ("HighScore", 0));
		// Find gives null for inactive objects, so the menu is still hidden one frame after the
		// crash.
		Assert.Null (GameObject.Find ("gameOverMenu"));

		float z = At ("camera").position.z, spin = At ("leftBall").eulerAngles.x;
		// A 100 px drag to the left would move the live left ball by 2, but after the crash the
		// ball, its spin and the camera must all stay put.
		shown = Run ("touch began 200 900", "touch moved 100 900", "wait 0.3", "look");
		Assert.Equal (z, At ("camera").position.z);
		Assert.Equal (spin, At ("leftBall").eulerAngles.x);
		Assert.Equal (-5f, At ("leftBall").position.x);
		Assert.Contains ("currentScoreText: 3", shown);
		Assert.Contains ("highScoreText: 3", shown);
		Assert.Contains ("saveMeGemsText: x5", shown);

		GameInitialization lanes = Find<GameInitialization> ("game");
		Assert.Equal (lanes.GetLeftColor (), Find<Image> ("saveMeButton").color);
		Assert.Equal (lanes.GetLeftColor (), Find<Text> ("gameOverTitleRight").color);
		Assert.Equal (lanes.GetRightColor (), Find<Image> ("homeButton").color);
		Assert.Equal (lanes.GetRightColor (), Find<Text> ("gameOverTitleLeft").color);
	}

	[Fact]
	public void SaveMePaysAndATouchResumes () {

		Play ();
		HurdleOn ("rightBall");
		string shown = Run ("wait 0.3", "tap saveMeButton", "wait 0.5", "look");
		Assert.Contains ("gemsText: x95", shown);
		Assert.Contains ("tapToStartText: Tap to Resume", shown);
		Assert.Equal (95, PlayerPrefs.GetInt ("CurrentGems", 0));
		Assert.Equal (1.55f, At ("rightBall").position.y);

		float z = At ("camera").position.z;
		// Until resumeObject is tapped, the camera must not move.
		Run ("wait 0.1");
		Assert.Equal (z, At ("camera").position.z);
		Run ("tap resumeObject", "wait 0.1");
		Assert.True (At ("camera").position.z > z);
		Assert.Null (GameObject.Find ("resumeObject"));
	}

	[Fact]
	public void HomeOpensTheStartScreenWithTheNewBest () {

		Play ();
		CrashWithThree ();
		string shown = Run ("wait 0.3", "tap homeButton", "wait 0.1", "look");
		Assert.Contains ("scene: Game", shown);
		Assert.Contains ("highScoreText: 3", shown);
		Assert.NotNull (GameObject.Find ("hideOnStart"));
		// Home reloads Game, and the rebuilt camera starts at z 0 again.
		Assert.Equal (0f, At ("camera").position.z);
	}

	[Fact]
	public void ShareShowsTheStoreLinkAndShopOpensTheGemShop () {

		Boot ("wait 0.1");
		Assert.Contains ("share: https://play.google.com/store/apps/details?id=com.example.twolaneballs", Run ("tap shareButton"));
		Assert.Contains ("scene: GemShop", Run ("tap shopButton", "look"));
	}

	[Fact]
	public void AdsShowBannersAndTheInterstitialOnlyWhileLoaded () {

		Boot ("wait 0.1");
		// An empty Run only clears the writer, so the boot lines drop out of the list checked
		// below.
		Run ();
		AdManager.Instance.ShowBannerAdBottom ();
		AdManager.Instance.ShowInterstitialAd ();
		AdManager.Instance.ShowInterstitialAd ();
		admob.Admob.Instance ().showInterstitial ();
		AdManager.Instance.ShowInterstitialAd ();
		AdManager.Instance.ClearBannerAds ();
		// The first two calls each find the ad ready, show it and load another. The direct
		// showInterstitial then clears the ready flag, so the last call only reports False.
		Assert.Equal (new[] { "ad: banner Banner BOTTOM_CENTER", "ad: interstitial ready True", "ad: interstitial shown", "ad: interstitial loaded",
			"ad: interstitial ready True", "ad: interstitial shown", "ad: interstitial loaded",
			"ad: interstitial shown", "ad: interstitial ready False", "ad: banners removed" }, Lines (output.ToString ()));
	}

	// The rules that the jobs rest on.

	[Fact]
	public void SpeedUpOnlyWhenTheScoreLandsOnAMultipleOfFive () {

		Play ();
		LiftBalls ();
		ScoreHandler score = Find<ScoreHandler> ("game");
		void Expect (float speed, float spin) {
			float z = At ("camera").position.z, angle = At ("leftBall").eulerAngles.x;
			Run ("wait 0.02");
			Assert.Equal (speed / 60f, At ("camera").position.z - z, 4);
			Assert.Equal (spin, At ("leftBall").eulerAngles.x - angle);
		}

		// Four single points leave 10 a second and 15 degrees a frame, and the fifth lands on 5
		// and gives 11 and 17. Adding 3 twice goes 5, 8, 11, which steps over 10, so nothing
		// changes.
		for (int i = 0; i < 4; i++)
			score.IncrementScore (1);
		Expect (10f, 15f);
		score.IncrementScore (1);
		Expect (11f, 17f);
		score.IncrementScore (3);
		score.IncrementScore (3);
		Expect (11f, 17f);
	}

	[Fact]
	public void SaveMePriceGrowsByFiveAndTooFewGemsOpenTheShop () {

		Play ();
		HurdleOn ("rightBall");
		// The first save costs 5 of the 100 gems, and the next crash asks for 10, which leaves 85.
		Run ("wait 0.3", "tap saveMeButton", "tap resumeObject");
		HurdleOn ("rightBall");
		Assert.Contains ("saveMeGemsText: x10", Run ("wait 0.3", "look"));
		Assert.Contains ("gemsText: x85", Run ("tap saveMeButton", "look"));

		// The file survives Play's new boot, so the run starts with 4 gems, below the price of 5.
		PlayerPrefs.SetInt ("CurrentGems", 4);
		Play ();
		HurdleOn ("rightBall");
		Assert.Contains ("scene: GemShop", Run ("wait 0.3", "tap saveMeButton", "look"));
		Assert.Equal (4, PlayerPrefs.GetInt ("CurrentGems", 0));
	}

	[Fact]
	public void EveryFourthStartScreenAsksToRateOrShowsAnAdInTurn () {

		var seen = new string[20];
		// Nothing deletes playerprefs.txt inside the loop, so the stored counters carry from one
		// boot to the next as one sequence of start screens.
		for (int i = 0; i < seen.Length; i++) {
			string shown = Boot ("wait 0.05");
			seen[i] = GameObject.Find ("rateDialogBox") != null ? "rate" : shown.Contains ("interstitial shown") ? "ad" : "";
			if (i == 3) {
				// Choosing later must close the dialog, or the tap on startArea could not start
				// play.
				Run ("tap rateLater", "tap startArea");
				Assert.Null (GameObject.Find ("hideOnStart"));
			}
			if (i == 11)
				Run ("tap rateNever");
		}
		Assert.Equal (new[] { "", "", "", "rate", "", "", "", "ad", "", "", "", "rate", "", "", "", "ad", "", "", "", "ad" }, seen);
	}

	[Fact]
	public void SteeringKeepsEachBallInItsRange () {

		Play ();
		// The right ball stays within 0.5 to 8 and the left within -8 to -0.5. 900 to 1050 is 150
		// px, 3 units, taking the right ball to 8; 676 is 375 px below 1051, 7.5 units, which
		// brings it to 0.5.
		Steer (8f, -5f, "touch began 900 900", "touch moved 1050 900", "touch moved 1051 900");
		Steer (0.5f, -5f, "touch moved 676 900", "touch moved 675 900", "touch ended 675 900");
		Steer (0.5f, -8f, "touch began 180 900", "touch moved 30 900", "touch moved 29 900");
		Steer (0.5f, -0.5f, "touch moved 404 900", "touch moved 405 900");
	}

	[Fact]
	public void SteeringFollowsTheTouchMappings () {

		Play ();
		// 1, then 3: the first finger on the left, the second on the right; each drives its ball.
		Steer (6f, -4f, "touch began 200 900", "touch moved 200 900 began 800 900", "touch moved 250 900 moved 850 900");
		// 3, the first finger lifted: 0, the finger left drives the right ball.
		Steer (8f, -4f, "touch ended 250 900 moved 900 900", "touch moved 950 900", "touch ended 950 900");
		// 2, the first finger lifted: 1, the finger left drives the left ball.
		Steer (8f, -6f, "touch began 800 900", "touch moved 800 900 began 200 900", "touch ended 800 900 moved 150 900", "touch moved 100 900", "touch ended 100 900");
		// 2, the second finger lifted: 0.
		Steer (6f, -6f, "touch began 800 900", "touch moved 800 900 began 200 900", "touch moved 750 900 ended 200 900", "touch moved 700 900", "touch ended 700 900");
		// 3, the second finger lifted: 1.
		Steer (6f, -4f, "touch began 200 900", "touch moved 200 900 began 800 900", "touch moved 250 900 ended 800 900", "touch moved 300 900");
		// 0, a second finger on the right lifted: 0.
		Steer (8f, -4f, "touch ended 300 900", "touch began 800 900", "touch moved 800 900 began 900 900", "touch moved 850 900 ended 900 900", "touch moved 900 900");
	}

	[Fact]
	public void LaneColoursAlwaysDiffer () {

		// The lane colours are drawn at random on each boot, so many boots are tried.
		for (int i = 0; i < 300; i++) {
			Boot ("wait 0.05");
			GameInitialization lanes = Find<GameInitialization> ("game");
			Assert.NotEqual (lanes.GetLeftColor (), lanes.GetRightColor ());
		}
	}

	[Fact]
	public void WallHurdleJumpsForwardOnlyOnceUntilItRisesAgain () {

		Play ();
		WallHurdleScript walls = All<WallHurdleScript> ().First (w => w.transform.position.z == 50f);
		// Putting the pair on HurdleMoveForward makes the next frame a fresh contact.
		Vector3 forward = walls.transform.position = At ("HurdleMoveForward").position;
		Run ("wait 0.05");
		Assert.Equal (forward.z + 70f, walls.transform.position.z);
		Assert.Equal (5f, walls.leftWall.transform.localScale.x + walls.rightWall.transform.localScale.x, 4);

		// A second contact without a rise in between must not move the pair.
		forward = walls.transform.position = At ("HurdleMoveForward").position;
		Run ("wait 0.05");
		Assert.Equal (forward, walls.transform.position);

		// Touching HurdleMoveUp arms the jump again.
		walls.transform.position = At ("HurdleMoveUp").position;
		Run ("wait 0.05");
		// One round on, the walls rise at 9 a second, not 8.
		float y = walls.transform.position.y;
		Run ("wait 0.02");
		Assert.Equal (9f / 60f, walls.transform.position.y - y, 4);
		forward = walls.transform.position = At ("HurdleMoveForward").position;
		Run ("wait 0.05");
		Assert.True (walls.transform.position.z > forward.z + 60f);
		Assert.Equal (5.15f, walls.leftWall.transform.localScale.x + walls.rightWall.transform.localScale.x, 4);
	}

	[Fact]
	public void HighScoreIsKeptWhenNotBeaten () {

		PlayerPrefs.SetInt ("HighScore", 50);
		Play ();
		CrashWithThree ();
		string shown = Run ("wait 0.3", "look");
		Assert.Contains ("currentScoreText: 3", shown);
		Assert.Contains ("highScoreText: 50", shown);
		Assert.Equal (50, PlayerPrefs.GetInt ("HighScore", 0));
	}
}
