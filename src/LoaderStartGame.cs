/*
 * Loads the scene named Game as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderStartGame : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("Game");
    }
}
