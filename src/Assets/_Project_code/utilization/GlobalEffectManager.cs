/*
 * Shows a named child effect by fading its CanvasGroup in, holding it for show_time seconds and
 * fading it out, all in unscaled time. One coroutine runs per effect name, so a repeat call
 * restarts that effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// screen effects are children of this object, found by name
public class GlobalEffectManager : MonoBehaviour
{
    public float fade_in_time;
    public float show_time;
    public float fade_out_time;
    private Dictionary<string, Coroutine> playing = new Dictionary<string, Coroutine>();

    public void displayEffect(string effect_name)
    {
        Transform effect = transform.Find(effect_name);
        if (effect == null)
        {
            Debug.LogFormat("no effect named {0}", effect_name);
            return;
        }
        Coroutine last;
        // A stopped run leaves the effect active at its current alpha, so the new run fades in
        // from there instead of from 0.
        if (playing.TryGetValue(effect_name, out last) && last != null)
        {
            StopCoroutine(last);
        }
        playing[effect_name] = StartCoroutine(show_effect(effect.gameObject));
    }

    private IEnumerator show_effect(GameObject effect)
    {
        CanvasGroup canvas_group = effect.GetComponent<CanvasGroup>();
        if (canvas_group == null)
        {
            canvas_group = effect.AddComponent<CanvasGroup>();
        }
        if (!effect.activeSelf)
        {
            canvas_group.alpha = 0f;
        }
        effect.SetActive(true);

        float alpha = canvas_group.alpha;
        while (alpha < 1f)
        {
            // Alpha gains 1/fade_in_time per second; with fade_in_time 0 the effect is fully shown
            // on its first frame.
            alpha += 1 / fade_in_time * Time.unscaledDeltaTime;
            if (alpha > 1 || fade_in_time <= 0)
            {
                alpha = 1f;
            }
            canvas_group.alpha = alpha;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(show_time);
        while (alpha > 0f)
        {
            alpha -= 1 / fade_out_time * Time.unscaledDeltaTime;
            if (alpha < 0 || fade_out_time <= 0)
            {
                alpha = 0f;
            }
            canvas_group.alpha = alpha;
            yield return null;
        }
        effect.SetActive(false);
    }
}
