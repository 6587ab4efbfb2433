using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part on the engine stand-in. It opens the loader scene, whose
/// LoaderStartGame loads "Game", then plays the commands read from standard input, one a line.
/// </summary>
public static class Player {

	static void Main () {

		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Do (line);
	}

	public static void Boot () {

		Engine.Reset ();
		Engine.scenes["Loader"] = Loader;
		Engine.scenes["Game"] = GameScene.Build;
		Engine.scenes["GemShop"] = () => { };	// No shop is among the sources.
		Engine.Load ("Loader");
	}

	static void Loader () {

		GameObject loader = new GameObject ("loader");
		loader.AddComponent<LoaderStartGame> ();
		loader.AddComponent<AdManager> ();
	}

	/// <summary>
	/// wait S | tap NAME | touch PHASE X Y [PHASE X Y] | look
	/// </summary>
	public static void Do (string line) {

		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Touch[] touches;

		switch (words.Length > 0 ? words[0] : "") {
		case "wait" when words.Length == 2 && float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
			for (int i = 0; i < Math.Round (seconds * 60f); i++)
				Engine.Frame ();
			return;
		case "tap" when words.Length == 2 && GameObject.Find (words[1]) is GameObject target:
			foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler> ())
				handler.OnPointerDown (new PointerEventData ());
			target.GetComponent<Button> ()?.onClick.Invoke ();
			Engine.Frame ();
			return;
		case "touch" when (touches = Touches (words)) != null:
			Input.touches = touches;
			Engine.Frame ();
			Input.touches = new Touch[0];
			return;
		case "look" when words.Length == 1:
			Console.WriteLine ("scene: " + Engine.sceneName);
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ())
				Console.WriteLine (text.gameObject.name + ": " + text.text);
			foreach (Ball ball in UnityEngine.Object.FindObjectsOfType<Ball> ())
				Console.WriteLine (ball.gameObject.name + ": " + ball.transform.position);
			return;
		}
		Console.WriteLine ("cannot follow: " + line);
	}

	static Touch[] Touches (string[] words) {

		if (words.Length != 4 && words.Length != 7)
			return null;
		Touch[] touches = new Touch[words.Length / 3];
		for (int i = 0; i < touches.Length; i++) {
			if (!Enum.TryParse (words[3 * i + 1], true, out touches[i].phase)
				|| !float.TryParse (words[3 * i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out touches[i].position.x)
				|| !float.TryParse (words[3 * i + 3], NumberStyles.Float, CultureInfo.InvariantCulture, out touches[i].position.y))
				return null;
		}
		return touches;
	}
}
