/*
 * Calls StartGame on the linked GameStart script the moment a pointer presses this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartButtonDown : MonoBehaviour, IPointerDownHandler
{
    public GameStart gameStartScript;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        gameStartScript.StartGame();
    }
}
