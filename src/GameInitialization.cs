/*
 * Picks a random color pair for the two sides and spawns the opening track. Start chooses two
 * different indices into three parallel 15-entry shade tables and colors each side's walls (light
 * shade), floor (medium), ball and particles (dark) and title. InitializeScene, called once
 * GameStart begins play, instantiates the floors, wall hurdles and gems along z. GetLeftColor and
 * GetRightColor return each side's medium shade for the game-over menu. InitializeScene relies on
 * Start having set the offset fields first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameInitialization : MonoBehaviour {

	float offsetZ, currentOffsetZ;	/// Common
	float rightXCoordinate;
	public GameObject rightFloorObject, rightBall, rightHurdleObject, rightWallHurdleObject;
	public Material rightFloorMaterial, rightWallMaterial, rightBallMaterial;
	public ParticleSystem rightBallPS, rightExplosionPS;
	public Color rightSideColor;
	float leftXCoordinate;
	public GameObject leftFloorObject, leftBall, leftHurdleObject, leftWallHurdleObject;
	public Material leftFloorMaterial, leftWallMaterial, leftBallMaterial;
	public ParticleSystem leftBallPS, leftExplosionPS;
	public Color leftSideColor;
	public GameObject gemObject;

	public Text titleLeft, titleRight;
	/// <summary>
	/// The three tables are read at the same index, so they must keep the same length and order.
	/// </summary>
	string[] lightShade = {"ef5350", "EC407A", "AB47BC", "7E57C2", "5C6BC0", "42A5F5", "26C6DA", "26A69A", "66BB6A", "FFCA28", "FFA726", "FF7043", "8D6E63", "BDBDBD", "78909C"};
	string[] mediumShade = { "e53935", "D81B60", "8E24AA", "5E35B1", "3949AB", "1E88E5", "00ACC1", "00897B", "43A047", "FFB300", "FB8C00", "F4511E", "6D4C41", "757575", "546E7A" };
	string[] darkShade = { "c62828", "AD1457", "6A1B9A", "4527A0", "283593", "1565C0", "00838F", "00695C", "2E7D32", "FF8F00", "EF6C00", "D84315", "4E342E", "424242", "37474F"};
	public int leftColorHexIndex;
	public int rightColorHexIndex;
	public GameObject leftHand;
	public GameObject rightHand;

	Color GetColorFromHex (string hexValue) {

		Color newColor;
		// The success flag of the parse is ignored, and whatever color the out value holds is
		// returned.
		ColorUtility.TryParseHtmlString (hexValue, out newColor);
		return newColor;
	}

	// Use this for initialization
	void Start () {
		
		InitializeVariables ();
	}

	void InitializeVariables() {

		currentOffsetZ = 5f;
		offsetZ = 5f;
		rightXCoordinate = 5f;
		leftXCoordinate = -5f;

		// The integer Range excludes its upper bound, so each index lies between 0 and 14.
		leftColorHexIndex = UnityEngine.Random.Range (0, 15);
		rightColorHexIndex = UnityEngine.Random.Range (0, 15);

		if (leftColorHexIndex == rightColorHexIndex) {
			// Forces distinct sides: if both roll 14, the right index wraps to 0.
			rightColorHexIndex = (leftColorHexIndex + 1) % 15;
		}

		leftWallMaterial.color = GetColorFromHex("#" + lightShade[leftColorHexIndex]);
		leftFloorMaterial.color = GetColorFromHex("#" + mediumShade[leftColorHexIndex]);
		leftBallMaterial.color = GetColorFromHex("#" + darkShade[leftColorHexIndex]);

		leftBallPS.startColor = GetColorFromHex("#" + darkShade[leftColorHexIndex]);
		leftExplosionPS.startColor = GetColorFromHex("#" + darkShade[leftColorHexIndex]);
		titleLeft.color = GetColorFromHex("#" + lightShade[leftColorHexIndex]);

		rightWallMaterial.color = GetColorFromHex("#" + lightShade[rightColorHexIndex]);
		rightFloorMaterial.color = GetColorFromHex("#" + mediumShade[rightColorHexIndex]);
		rightBallMaterial.color = GetColorFromHex("#" + darkShade[rightColorHexIndex]);


		rightBallPS.startColor = GetColorFromHex("#" + darkShade[rightColorHexIndex]);
		rightExplosionPS.startColor = GetColorFromHex("#" + darkShade[rightColorHexIndex]);
		titleRight.color = GetColorFromHex("#" + lightShade[rightColorHexIndex]);
	}

	public void InitializeScene() {

		// Nine floor pairs at z 5, 10, up to 45, five units apart.
		for (int i = 0; i < 9; i++) {	// Common

			Instantiate(rightFloorObject, new Vector3(rightXCoordinate, 0f, currentOffsetZ), Quaternion.identity);
			Instantiate(leftFloorObject, new Vector3(leftXCoordinate, 0f, currentOffsetZ), Quaternion.identity);

			currentOffsetZ = currentOffsetZ + offsetZ;
		}

		// Spacing changes to 10 for the hurdles and gems that follow.
		currentOffsetZ = 30f;
		offsetZ = 10f;

		for (int i = 0; i < 6; i++) {		// Common

			// Wall hurdles start hidden at y -10 along z 30, 40, up to 80; each HurdleScript later
			// raises it.
			Instantiate (rightWallHurdleObject, new Vector3(rightXCoordinate, -10f, currentOffsetZ), Quaternion.identity);
			Instantiate (leftWallHurdleObject, new Vector3(leftXCoordinate, -10f, currentOffsetZ), Quaternion.identity);

			currentOffsetZ = currentOffsetZ + offsetZ;
		}

		currentOffsetZ = 36f;

		// Gems start hidden at x 0 and z 36, 46, up to 86, offset 6 from the hurdles; each
		// GemScript randomizes its x on Start.
		for (int i = 0; i < 6; i++) {

			Instantiate (gemObject, new Vector3(0f, -10f, currentOffsetZ), Quaternion.identity);

			currentOffsetZ = currentOffsetZ + offsetZ;
		}
	}

	public Color GetLeftColor() {
		
		return GetColorFromHex ("#" + mediumShade [leftColorHexIndex]);
	}

	public Color GetRightColor() {
		
		return GetColorFromHex ("#" + mediumShade [rightColorHexIndex]);
	}
}
