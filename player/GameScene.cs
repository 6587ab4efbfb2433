using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene, built in code where the editor would load its scene file: each script of src/
/// on its object, and every public field that a script reads set to an object of the scene.
/// A lane is 10 wide, centred on x = 5 (right) or x = -5 (left).
/// </summary>
static class GameScene {

	public static void Build () {

		// The camera rig carries the balls and, once play starts, the triggers ahead of and behind
		// them, tall enough to reach objects parked at y = -10.
		GameObject rig = Make ("camera", null);
		CameraMovement cameraMovement = rig.AddComponent<CameraMovement> ();
		Ball rightBall = Box ("rightBall", rig, 5f, 1.55f, 0f).AddComponent<Ball> ();
		Ball leftBall = Box ("leftBall", rig, -5f, 1.55f, 0f).AddComponent<Ball> ();
		GameObject colliders = Make ("colliders", rig);
		colliders.SetActive (false);
		foreach (string tag in new[] { "HurdleMoveUp", "GemMoveUp" })
			Box (tag, colliders, 0f, -4f, 30f, 22f, 16f, 1f, tag);
		foreach (string tag in new[] { "HurdleMoveForward", "GemMoveForward" })
			Box (tag, colliders, 0f, -4f, -5f, 22f, 16f, 1f, tag);
		Box ("FloorMoveForward", colliders, 0f, -4f, -10f, 22f, 16f, 1f, "FloorMoveForward");

		// Prefabs wait under an inactive holder, so that only their clones run.
		GameObject prefabs = Make ("prefabs", null);
		prefabs.SetActive (false);
		GameObject hurdlesObject = Make ("hurdlesObject", null);
		hurdlesObject.SetActive (false);
		Block ("RightHurdle", 5f, hurdlesObject);
		Block ("LeftHurdle", -5f, hurdlesObject);
		GameObject gemObject = Gem ("gemObject", null, 56f);
		gemObject.SetActive (false);

		GameObject game = Make ("game", null);
		GameInitialization initialization = game.AddComponent<GameInitialization> ();
		GameStart start = game.AddComponent<GameStart> ();
		GameOver over = game.AddComponent<GameOver> ();
		ScoreHandler score = game.AddComponent<ScoreHandler> ();
		GemHandler gems = game.AddComponent<GemHandler> ();
		SpriteMovement steering = game.AddComponent<SpriteMovement> ();

		initialization.rightFloorObject = Box ("rightFloor", prefabs, 5f, 0f, 0f, 10f, 0.2f, 5f, "RightFloor");
		initialization.rightFloorObject.AddComponent<FloorScript> ();
		initialization.leftFloorObject = Box ("leftFloor", prefabs, -5f, 0f, 0f, 10f, 0.2f, 5f, "LeftFloor");
		initialization.leftFloorObject.AddComponent<FloorScript> ();
		initialization.rightWallHurdleObject = WallHurdle ("RightHurdle", 5f, prefabs);
		initialization.leftWallHurdleObject = WallHurdle ("LeftHurdle", -5f, prefabs);
		initialization.gemObject = Gem ("gem", prefabs, 0f);
		initialization.rightFloorMaterial = new Material ();
		initialization.rightWallMaterial = new Material ();
		initialization.rightBallMaterial = new Material ();
		initialization.leftFloorMaterial = new Material ();
		initialization.leftWallMaterial = new Material ();
		initialization.leftBallMaterial = new Material ();
		initialization.rightBallPS = Make ("rightBallPS", rightBall.gameObject).AddComponent<ParticleSystem> ();
		initialization.leftBallPS = Make ("leftBallPS", leftBall.gameObject).AddComponent<ParticleSystem> ();
		initialization.rightExplosionPS = Make ("rightExplosionPS", null).AddComponent<ParticleSystem> ();
		initialization.leftExplosionPS = Make ("leftExplosionPS", null).AddComponent<ParticleSystem> ();

		GameObject bonusTextView = Make ("bonusText", null);
		ParticleSystem gemExplosion = Make ("gemExplosion", null).AddComponent<ParticleSystem> ();
		foreach (Ball ball in new[] { rightBall, leftBall }) {
			ball.bonusTextView = bonusTextView;
			ball.scoreScript = score;
			ball.gemHandlerScript = gems;
			ball.gameOverScript = over;
			ball.rightBallExplosionPS = initialization.rightExplosionPS;
			ball.leftBallExplosionPS = initialization.leftExplosionPS;
			ball.gemExplosion = gemExplosion;
		}

		// The start screen.
		GameObject hideOnStart = start.hideOnStart = Make ("hideOnStart", null);
		start.highScoreText = Label ("highScoreText", hideOnStart);
		start.tapToStartText = Label ("tapToStartText", hideOnStart);
		initialization.titleLeft = Label ("titleLeft", hideOnStart);
		initialization.titleRight = Label ("titleRight", hideOnStart);
		start.shopButton = Press ("shopButton", hideOnStart);
		start.shareButton = Press ("shareButton", hideOnStart);
		Make ("startArea", hideOnStart).AddComponent<StartButtonDown> ().gameStartScript = start;
		start.leftHand = Make ("leftHand", null, -7f);
		start.rightHand = Make ("rightHand", null, 7f);

		start.rateDialogBox = Make ("rateDialogBox", null);
		start.rateDialogBox.SetActive (false);
		start.rateNow = Press ("rateNow", start.rateDialogBox);
		start.rateLater = Press ("rateLater", start.rateDialogBox);
		start.rateNever = Press ("rateNever", start.rateDialogBox);

		// The play HUD.
		start.showOnStart = Make ("showOnStart", null);
		start.showOnStart.SetActive (false);
		over.menuToHide = Make ("menuToHide", start.showOnStart);
		score.scoreText = Label ("scoreText", over.menuToHide);
		gems.gemsText = Label ("gemsText", over.menuToHide);

		// The game-over menu and the resume object.
		over.gameOverMenu = Make ("gameOverMenu", null);
		over.gameOverMenu.SetActive (false);
		over.currentScoreText = Label ("currentScoreText", over.gameOverMenu);
		over.highScoreText = Label ("highScoreText", over.gameOverMenu);
		over.saveMeGemsText = Label ("saveMeGemsText", over.gameOverMenu);
		over.gameOverTitleLeft = Label ("gameOverTitleLeft", over.gameOverMenu);
		over.gameOverTitleRight = Label ("gameOverTitleRight", over.gameOverMenu);
		over.saveMeButton = Press ("saveMeButton", over.gameOverMenu);
		over.homeButton = Press ("homeButton", over.gameOverMenu);
		over.resumeObject = Make ("resumeObject", null);
		over.resumeObject.SetActive (false);
		over.resumeObject.AddComponent<ResumeButtonDown> ().gameOverScript = over;
		over.tapToStartText = Label ("tapToStartText", over.resumeObject);

		start.collidersObjects = colliders;
		start.hurdlesObject = hurdlesObject;
		start.gemObject = gemObject;
		start.cameraMovementScript = cameraMovement;
		start.gameInitializationScript = initialization;

		over.leftBall = leftBall;
		over.rightBall = rightBall;
		over.forwardMovement = cameraMovement;
		over.spriteMovementScript = steering;
		over.scoreHandlerScript = score;
		over.gemHandlerScript = gems;
		over.gameInitializationScript = initialization;

		score.cameraMovementScript = cameraMovement;
		score.leftBallScript = leftBall;
		score.rightBallScript = rightBall;

		steering.leftBall = leftBall.gameObject;
		steering.rightBall = rightBall.gameObject;
	}

	static GameObject Make (string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f) {

		GameObject made = new GameObject (name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3 (x, y, z);
		return made;
	}

	static GameObject Box (string name, GameObject parent, float x, float y, float z, float width = 1f, float height = 1f, float depth = 1f, string tag = "Untagged") {

		GameObject box = Make (name, parent, x, y, z);
		box.tag = tag;
		box.transform.localScale = new Vector3 (width, height, depth);
		box.AddComponent<Collider> ();
		return box;
	}

	static Text Label (string name, GameObject panel) {
		return Make (name, panel).AddComponent<Text> ();
	}

	static Button Press (string name, GameObject panel) {

		GameObject button = Make (name, panel);
		button.AddComponent<Image> ();
		return button.AddComponent<Button> ();
	}

	static GameObject Gem (string name, GameObject parent, float z) {

		GameObject gem = Box (name, parent, 0f, -10f, z, 1f, 1f, 1f, "Gem");
		gem.AddComponent<GemScript> ();
		return gem;
	}

	/// <summary>
	/// A box for the move triggers, and the two wall pivots at the lane's edges, each holding a
	/// Hurdle box that grows into the lane as its pivot is scaled. The walls and the score box
	/// behind them sit low: they reach a ball passing at y = 1.55, but not one dropped beside them
	/// to y = -10.
	/// </summary>
	static GameObject WallHurdle (string tag, float x, GameObject prefabs) {

		GameObject root = Box (tag, prefabs, x, -10f, 0f, 1f, 1f, 1f, tag);
		WallHurdleScript hurdle = root.AddComponent<WallHurdleScript> ();
		hurdle.leftWall = Make ("leftWall", root, -5f);
		hurdle.rightWall = Make ("rightWall", root, 5f);
		Box ("wall", hurdle.leftWall, 0.5f, -1.3f, 0f, 1f, 1.4f, 1f, "Hurdle");
		Box ("wall", hurdle.rightWall, -0.5f, -1.3f, 0f, 1f, 1.4f, 1f, "Hurdle");
		Box ("score", root, 0f, -1.3f, 1f, 10f, 1.4f, 0.2f, "ScoreIncrement");
		return root;
	}

	/// <summary>
	/// A single-block hurdle: a box for the move triggers, and its Hurdle box two levels down.
	/// </summary>
	static void Block (string tag, float x, GameObject holder) {

		GameObject root = Box (tag, holder, x, -10f, 45f, 1f, 1f, 1f, tag);
		root.AddComponent<HurdleScript> ();
		Box ("block", Make ("blockPivot", root), 0f, 0f, 0f, 1f, 1f, 1f, "Hurdle");
	}
}
