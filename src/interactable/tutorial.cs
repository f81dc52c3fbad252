/*
 * Toggles a tutorial sprite each time Alice interacts. The first call places the child message
 * mesg_height above this object and fades it in, and the next call fades it out. Each coroutine
 * loops only while activated still matches its direction, so a toggle during a fade stops the
 * older coroutine without its final snap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorial : interactable
{
    GameObject tut_msg;
    bool activated;
    public float fade_time;
    public float mesg_height;
    // Start is called before the first frame update
    void Start()
    {
        tut_msg = transform.GetChild(0).gameObject;
        activated = false;
        tut_msg.SetActive(false);
    }

    public override void interact(GameObject alice_ref) {
        if (alice_ref.name == "alice") {
            if (!activated) {
                tut_msg.SetActive(true);
                tut_msg.transform.position = transform.position + new Vector3(0, mesg_height, 0);
                activated = true;
                StartCoroutine(show_gradually());
            }
            else {
                activated = false;
                StartCoroutine(fade_gradually());
            }
        }
    }
    IEnumerator show_gradually() {
        float start_time = Time.time;
        while (Time.time < start_time + fade_time && activated) {
            // Alpha rises linearly on a white tint: fade_time 1 with 0.3 s elapsed gives 0.3.
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1,1,1, (Time.time - start_time) / fade_time);
            yield return new WaitForEndOfFrame();
        }
        if (activated) {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 1);
        }
    }
    IEnumerator fade_gradually() {
        float start_time = Time.time;
        while (Time.time < start_time + fade_time && !activated) {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 1 - (Time.time - start_time) / fade_time);
            yield return new WaitForEndOfFrame();
        }
        if (!activated) {
            tut_msg.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0);
            // Hiding only while still deactivated keeps a re-shown message visible.
            tut_msg.SetActive(false);
        }
    }
    void Update()
    {
        
    }
}
