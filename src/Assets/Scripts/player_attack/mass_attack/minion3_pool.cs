/*
 * Pools minion3 objects as inactive descendants of this object. Awake hides them, pop_minion
 * activates and hands out the first hidden one, and push_minion returns one by deactivating it.
 * Being inactive is the only mark of a free minion, so deactivating a minion anywhere returns it
 * to the pool. call_minion3 pops a minion and faces it, and move_and_push slides one between two
 * points before returning it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class minion3_pool : MonoBehaviour, MinionPool_interface
{
    GameObject[] minions = new GameObject[10];

    /// <summary>
    /// Seconds move_and_push takes for t to go from 0 to 1.
    /// </summary>
    public float move_time = 0.7f;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    private void Awake()
    {
        // Without includeInactive only active objects are found, this object among them; the name
        // check skips it and any object named "string".
        Transform[] rect_transforms = GetComponentsInChildren<Transform>();

        foreach (Transform t in rect_transforms)
        {
            if ((t.gameObject.name != "minion3_pool") && (t.gameObject.name != "string"))
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    public GameObject pop_minion()
    {
        // includeInactive is true so hidden minions are found. The search covers every descendant,
        // not only direct children, and the first inactive one in hierarchy order wins.
        Transform[] rect_transforms = GetComponentsInChildren<Transform>(true);

        GameObject ret = null;
        foreach (Transform t in rect_transforms)
        {
            if ((t.gameObject.name != "minion3_pool") && (t.gameObject.name != "string"))
            {
                if (!t.gameObject.activeSelf)
                {
                    ret = t.gameObject;
                    ret.SetActive(true);
                    break;
                }

            }
        }
        // Returns null when nothing is free, so callers must check.
        if (ret == null)
        {
            Debug.Log("minion3 is not found");
            return null;
        }
        return ret;
    }
    public void push_minion(GameObject minion)
    {
        minion.SetActive(false);
    }

    public GameObject call_minion3(Vector3 start_pos, Vector3 end_pos)
    {
        GameObject cur_minion3 = pop_minion();
        if (cur_minion3 == null)
        {
            return null;
        }

        // An end left of start gives x scale −3; anything else, equal x included, gives 3.
        if(start_pos.x > end_pos.x)
        {
            cur_minion3.transform.localScale = new Vector3(-3f, 3f, 3f);
        }
        else
        {
            cur_minion3.transform.localScale = new Vector3(3f, 3f, 3f);
        }

        return cur_minion3;
    }

    public IEnumerator move_and_push(GameObject cur_minion, Vector3 start_pos, Vector3 end_pos)
    {
        float t = 0;

        // t grows by deltaTime / move_time each frame: with move_time 0.7 at 60 fps each step is
        // about 0.024, and the trip takes about 42 frames.
        while (t <= 1)
        {
            cur_minion.transform.position = Vector3.Lerp(start_pos, end_pos, t);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime / move_time;
        }
        yield return Time.deltaTime * 0.2f;

        // Deactivation is what returns the minion to the pool.
        this.push_minion(cur_minion);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
