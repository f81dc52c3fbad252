/*
 * Slides a UI element's anchored position between start_pos, its rest spot, and end_pos using
 * Vector3.SmoothDamp. openUI and closeUI each stop the running slide and flip activated, which
 * also ends any outdated loop, so a reversal mid-slide starts from the current spot. Closing
 * deactivates the object only if it was not reopened in the meantime. showForSeconds opens the
 * element, waits, then closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_moveable : MonoBehaviour, two_state_UI
{
    Vector3 vel = Vector3.zero; // making sure each UI has its own velocity. and they are fixed when start moving

    [SerializeField] private bool activated; // has this UI asked to move
    Coroutine moving_coroutine;
    public float damp_t; // damp time for smoothdamp from start pos to end pos. 
    public Vector3 start_pos;
    public Vector3 end_pos;
    public GameObject UI;
    public RectTransform rt;
    void Start()
    {
        activated = false;
        rt = UI.GetComponent<RectTransform>();
        // Start places the element at start_pos but leaves its active state unchanged.
        rt.anchoredPosition = start_pos;
    }
    public void openUI()
    {
        if (moving_coroutine != null)
        {
            StopCoroutine(moving_coroutine);
        }
        UI.SetActive(true);
        activated = true;
        moving_coroutine = StartCoroutine(UIcomingIn());
    }
    public void closeUI() // also turn off the game object safely after done moving out. 
    {
        if (moving_coroutine != null)
        {
            StopCoroutine(moving_coroutine);
        }
        activated = false;
        moving_coroutine = StartCoroutine(UImovingOut());

    }
    IEnumerator UIcomingIn()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;

        // Stops within 0.1 units of the target rather than snapping onto it.
        while (activated && (cur_pos - end_pos).magnitude >= .1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, end_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
    }
    IEnumerator UImovingOut()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;

        while (!activated && (cur_pos - start_pos).magnitude >= .1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, start_pos, ref vel, damp_t);
            cur_pos.z = 0;

            rt.anchoredPosition = cur_pos;
            yield return null;
        }

        if (!activated)
        {
            UI.SetActive(false);
        }
    }
    public void showForSeconds(float sec)
    {
        // StopAllCoroutines also cancels an earlier timer, so only the latest call decides when
        // the element closes.
        StopAllCoroutines();
        StartCoroutine(showForSeconds_coroutine(sec));
    }
    IEnumerator showForSeconds_coroutine(float sec)
    {
        openUI();
        yield return new WaitForSeconds(sec);
        closeUI();
    }
}
