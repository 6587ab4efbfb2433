/*
 * Resumes play when the resume area is pressed, reacting on pointer down rather than on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ResumeButtonDown : MonoBehaviour, IPointerDownHandler {

	public GameOver gameOverScript;

	public void OnPointerDown(PointerEventData eventData) {

		gameOverScript.ResumeGame ();
	}
}
