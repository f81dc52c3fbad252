/*
 * Resets the inherited collided counter to zero on every scene load, subscribing while enabled and
 * unsubscribing when disabled so no handler outlives the component.
 */
using UnityEngine;
public class Marisa_PopupUI : InteractiveMech
{

    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        collided = 0;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
