/*
 * Flashes a hit mask on a sprite as a command: execute sets the material float _float_as_bool to
 * 0, waits show_time seconds, then sets it back to 1. Because the coroutine is restarted, a new
 * hit cancels the pending hide and starts the timer again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitEffect_whiteMask : MonoBehaviour,command
{
    private Material mat;
    public SpriteRenderer mat_container;
    public float show_time;

    private void Start()
    {
        mat = mat_container.material;
    }

    public void execute()
    {
        showHitEffect();
    }

    private void showHitEffect()
    {
        StopAllCoroutines();
        StartCoroutine(show_mask_1_frame());

    }

    IEnumerator show_mask_1_frame()
    {
        show_mask();
        yield return new WaitForSeconds(show_time);
        hide_mask();

    }



    private void show_mask()
    {
        mat.SetFloat("_float_as_bool", 0);

    }

    private void hide_mask()
    {

        mat.SetFloat("_float_as_bool", 1);

    }
}
