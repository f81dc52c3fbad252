/*
 * Fades a child tutorial message in while something triggers it and out when that ends, driven by
 * start_interact and end_interact. The shared activated flag lets a newer fade cut short an older
 * one: each coroutine loops only while the flag still matches its direction, and skips its final
 * alpha snap if it does not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class auto_tut_for_text : auto_interactiable
{
    GameObject tut_msg;
    bool activated;
    public float fade_time;
    public float mesg_height;
    // Start is called before the first frame update
    void Start()
    {
        // The message is the first child, needs a CanvasGroup and starts hidden at alpha 0.
        tut_msg = transform.GetChild(0).gameObject;
        tut_msg.GetComponent<CanvasGroup>().alpha = 0;
        activated = false;
        tut_msg.SetActive(false);
    }

    public override void start_interact(GameObject alice_ref) {
        if (gameObject.activeInHierarchy) {
            activated = true;
            tut_msg.SetActive(true);
            StartCoroutine(show_text_gradually());
        }
    }
    public override void end_interact(GameObject alice_ref) {
        if (gameObject.activeInHierarchy) {
            activated = false;
            StartCoroutine(fade_text_gradually());
        }
    }
    IEnumerator show_text_gradually() {
        float start_time = Time.time;
        while (Time.time < start_time + fade_time && activated && gameObject.activeSelf) {
            // Linear ramp: with fade_time 2 and 0.5 s elapsed, alpha is 0.25.
            tut_msg.GetComponent<CanvasGroup>().alpha = (Time.time - start_time) / fade_time;
            yield return new WaitForEndOfFrame();
        }
        if (activated) {
            tut_msg.GetComponent<CanvasGroup>().alpha = 1;
        }
    }
    IEnumerator fade_text_gradually() {
        float start_time = Time.time;
        while (Time.time < start_time + fade_time && !activated && gameObject.activeSelf) {
            tut_msg.GetComponent<CanvasGroup>().alpha = 1 - (Time.time - start_time) / fade_time;
            yield return new WaitForEndOfFrame();
        }
        if (!activated) {
            tut_msg.GetComponent<CanvasGroup>().alpha = 0;
            tut_msg.SetActive(false);
        }
    }
    private void OnDisable() {
        tut_msg.GetComponent<CanvasGroup>().alpha = 0;
        tut_msg.SetActive(false);
        // Hiding first and then stopping the coroutines means a disable during a fade cannot leave
        // the message half visible.
        StopAllCoroutines();
    }
}
