/*
 * Fades every SpriteRenderer under the object from opaque to clear over fade_time seconds: execute
 * gathers the renderers, cancels a fade under way and starts a coroutine that lowers one alpha
 * each frame and writes it to all of them.
 */
using System.Collections;
using UnityEngine;

public class sprite_with_fade : MonoBehaviour
{
    public float fade_time;
    private SpriteRenderer[] sp_list;

    // fades every sprite under this object out
    public void execute()
    {
        sp_list = GetComponentsInChildren<SpriteRenderer>();
        StopAllCoroutines();
        StartCoroutine(fade_process());
    }

    private IEnumerator fade_process()
    {
        // Each fade starts at full alpha, so calling execute during a fade makes the sprites
        // opaque again first.
        float alpha = 1f;
        while (alpha > 0f)
        {
            // With fade_time 0.5 at 60 frames a second, alpha drops by 2 × 1/60 ≈ 0.033 a frame
            // and reaches 0 in about 30 frames.
            alpha -= 1 / fade_time * Time.deltaTime;
            // A fade_time of 0 or less would make the step infinite, negative or NaN, so alpha is
            // set to 0 and the fade ends in that frame.
            if (alpha < 0 || fade_time <= 0)
            {
                alpha = 0f;
            }
            give_alpha(alpha);
            yield return null;
        }
    }

    private void give_alpha(float alpha)
    {
        foreach (SpriteRenderer sp in sp_list)
        {
            Color c = sp.color;
            c.a = alpha;
            sp.color = c;
        }
    }
}
