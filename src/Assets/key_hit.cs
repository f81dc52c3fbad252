/*
 * Key activated by anything on the "player_bullet" layer instead of by tags. It stays activated
 * because leaving the trigger is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class key_hit : keys
{
    public float time_to_disappear;
    public bool disappeared = false;

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("player_bullet"))
        {
            activated = true;
            Sp.sprite = activated_image;
            transform.parent.gameObject.GetComponent<locks>().check();

            if (!disappeared)
            {
                disappeared = true;
                // Only the first hit schedules hiding; the sprite disappears time_to_disappear
                // seconds later while the key stays active.
                StartCoroutine(disappear());
            }
        }
    }

    IEnumerator disappear()
    {
        yield return new WaitForSeconds(time_to_disappear);
        Sp.enabled = false;
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
    }
}
