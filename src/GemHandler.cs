/*
 * Holds the player's gem count, loaded from PlayerPrefs and saved back on every change, and
 * mirrors it in the HUD text as "x" plus the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemHandler : MonoBehaviour {

	public Text gemsText;	// HUD Gem Object Text
	int currentGems;

	// Use this for initialization
	void Start () {
		InitializeVariables ();
	}

	public void InitializeVariables() {

		// A first run with no saved value starts with 100 gems.
		currentGems = PlayerPrefs.GetInt ("CurrentGems", 100);
		gemsText.text = "x" + currentGems.ToString ();
	}

	public int GetGems() {
		return currentGems;
	}

	public void UpdateGems(int addedGems) {

		// Negative amounts spend gems, as SaveMe does.
		currentGems = currentGems + addedGems;
		PlayerPrefs.SetInt ("CurrentGems", currentGems);
		gemsText.text = "x" + currentGems.ToString ();
	}
}
