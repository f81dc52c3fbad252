/*
 * Door lock whose keys are its children. check moves controlled_door toward unlock_position when
 * every child key is activated or a manual unlock is set, and toward locked_position otherwise.
 * The moves run as coroutines that share the locked flag, so starting the opposite move ends the
 * earlier loop on its next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class locks : MonoBehaviour
{
    public int lock_num;
    public bool locked;

    public GameObject unlock_position;
    public GameObject locked_position;
    public GameObject controlled_door; //所控制的门

    public bool manually_unlocked;

    private void Start()
    {
        // Every child counted here must carry a keys component (key_hit counts), because check
        // reads one from each.
        lock_num = transform.childCount;
        locked = true;
        manually_unlocked = false;
    }

    public void check()
    {
        bool need_unlock = true;
        // With three keys of which two are active, need_unlock ends false and only
        // manually_unlocked can open the door.
        for (int i = 0; i < lock_num; ++i)
        {
            if (!transform.GetChild(i).GetComponent<keys>().activated)
            {
                need_unlock = false;
                break;
            }
        }
        if (need_unlock || manually_unlocked)
        {
            if (locked)
            {
                StartCoroutine(_unlock());
            }
        }
        if (!locked && !need_unlock && !manually_unlocked)
        {
            StartCoroutine(_lock());
        }
    }

    public void manually_unlock()
    {
        manually_unlocked = true;
        check();
    }

    public void manually_lock()
    {
        manually_unlocked = false;
        check();
    }

    public IEnumerator _unlock()
    {
        locked = false;
        Vector3 target_position = unlock_position.transform.position;
        Vector3 vel = Vector3.zero;
        // The door glides with SmoothDamp (0.2 s) until it is within 0.1 units of the target.
        while (!locked && (controlled_door.transform.position - target_position).magnitude > 0.1f)
        {
            controlled_door.transform.position = Vector3.SmoothDamp(controlled_door.transform.position, target_position, ref vel, 0.2f);
            yield return null;
        }
    }

    public IEnumerator _lock()
    {
        locked = true;
        Vector3 target_position = locked_position.transform.position;
        Vector3 vel = Vector3.zero;
        while (locked && (controlled_door.transform.position - target_position).magnitude > 0.1f)
        {
            controlled_door.transform.position = Vector3.SmoothDamp(controlled_door.transform.position, target_position, ref vel, 0.2f);
            yield return null;
        }
    }
}
