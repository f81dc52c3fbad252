/*
 * Fades a panel in or out by stepping its CanvasGroup alpha in a coroutine. The panel is activated
 * on open and deactivated once a close reaches zero. activated tells each running fade whether it
 * still applies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UI_with_fade_ver2 : MonoBehaviour
{
    public GameObject UI; // the panel to fade, this GameObject if left empty
    public float fade_time;
    private CanvasGroup canvas_group;
    private bool activated = false;
    private Coroutine fading;

    private void find_canvas_group(){
        if (UI == null){
            UI = gameObject;
        }
        // Adds a CanvasGroup when the panel has none, so both fades have an alpha to drive.
        if (canvas_group == null){
            canvas_group = UI.GetComponent<CanvasGroup>();
            if (canvas_group == null){
                canvas_group = UI.AddComponent<CanvasGroup>();
            }
        }
    }

    public bool getActiveState()
    {
        return activated;
    }

    public void open_UI()
    {
        find_canvas_group();
        // A hidden panel starts from transparent; a visible one continues from its current alpha,
        // such as midway through a fade out.
        if (!UI.activeSelf){
            canvas_group.alpha = 0f;
        }
        UI.SetActive(true);
        activated = true;
        if (fading != null){
            StopCoroutine(fading);
        }
        fading = StartCoroutine(open_UI_process());
    }

    private IEnumerator open_UI_process(){
        float alpha = canvas_group.alpha;
        while (alpha < 1f && activated){
            // unscaled: popups may pause the game
            alpha += 1/fade_time * Time.unscaledDeltaTime;
            if (alpha > 1 || fade_time <= 0){
                alpha = 1f;
            }
            canvas_group.alpha = alpha;
            yield return null;
        }
    }

    public void close_UI()
    {
        find_canvas_group();
        activated = false;
        if (fading != null){
            StopCoroutine(fading);
        }
        // Coroutines can't be started on an inactive object, so the panel is hidden at once
        // instead.
        if (!gameObject.activeInHierarchy){
            canvas_group.alpha = 0f;
            UI.SetActive(false);
            return;
        }
        fading = StartCoroutine(close_UI_process());
    }

    private IEnumerator close_UI_process(){
        float alpha = canvas_group.alpha;
        while (alpha > 0f && !activated){
            alpha -= 1/fade_time * Time.unscaledDeltaTime;
            if (alpha < 0 || fade_time <= 0){
                alpha = 0f;
            }
            canvas_group.alpha = alpha;
            yield return null;
        }
        if (!activated){
            UI.SetActive(false);
        }
    }
}
