/*
 * Shows a tutorial sprite, the first child, above this object when the object named "alice"
 * enters, and fades it out when she leaves. Both coroutines share the activated flag and stop as
 * soon as it flips. A fade-in is therefore cut off by leaving, and a fade-out by coming back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class auto_tut : auto_interactiable
{
    private GameObject tut_msg;
    private bool activated;
    public float fade_time;
    public float mesg_height;

    void Start()
    {
        tut_msg = transform.GetChild(0).gameObject;
        activated = false;
        tut_msg.SetActive(false);
    }
    public override void start_interact(GameObject alice_ref)
    {
        if (alice_ref.name == "alice")
        {
            activated = true;
            tut_msg.SetActive(true);
            // The message is placed mesg_height units above this object.
            tut_msg.transform.position = transform.position + new Vector3(0, mesg_height, 0);
            StartCoroutine(show_gradually());
        }
    }

    public override void end_interact(GameObject alice_ref)
    {
        if (alice_ref.name == "alice")
        {
            activated = false;
            StartCoroutine(fade_gradually());
        }
    }

    IEnumerator show_gradually()
    {
        float start_time = Time.time;

        while(Time.time < start_time + fade_time && activated)
        {
            // Alpha rises linearly; with fade_time 2, alpha is 0.25 after 0.5 s.
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (Time.time - start_time) / fade_time);
            yield return new WaitForEndOfFrame();
        }

        if (activated)
        {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }

    IEnumerator fade_gradually()
    {
        float start_time = Time.time;

        while (Time.time < start_time + fade_time && !activated)
        {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1 - (Time.time - start_time) / fade_time);
            yield return new WaitForEndOfFrame();
        }

        if (!activated)
        {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            // The sprite is hidden only if the player has not come back during the fade.
            tut_msg.SetActive(false);
        }
    }
}
