/*
 * Slides a UI marker to a new anchored position with SmoothDamp, restarting the slide on each call
 * and jumping straight there while hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class choosing_sign : MonoBehaviour
{
    public float damp_t;
    /// <summary>
    /// Kept between slides, so a new slide starts with the speed the interrupted one had.
    /// </summary>
    private Vector3 vel = Vector3.zero;
    private RectTransform rt;
    private Coroutine moving_coroutine;

    public void chooseSkill(Vector3 new_location)
    {
        if (rt == null)
        {
            rt = gameObject.GetComponent<RectTransform>();
        }
        new_location.z = 0;
        if (moving_coroutine != null)
        {
            StopCoroutine(moving_coroutine);
        }
        // hidden sign: no sliding, just put it there
        if (!gameObject.activeInHierarchy)
        {
            rt.anchoredPosition = new_location;
            return;
        }
        moving_coroutine = StartCoroutine(movingToSkill(new_location));
    }

    private IEnumerator movingToSkill(Vector3 target_pos)
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;
        // Damping stops once within 0.1 units, and the last step snaps exactly onto the target.
        while ((cur_pos - target_pos).magnitude >= 0.1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, target_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
        rt.anchoredPosition = target_pos;
    }
}
