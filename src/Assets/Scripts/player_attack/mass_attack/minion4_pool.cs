/*
 * Same pooling scheme as minion3_pool, but for minion4 objects that are direct children of this
 * object. Popping also hides a nested object under each minion's second child. shoot_laser drives
 * the laser_ver2 on that second child. After 0.2 s it starts shooting, fires along the direction's
 * x and y every frame for 0.8 s, stops, and returns the minion to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class minion4_pool : MonoBehaviour, MinionPool_interface
{
    private void Awake()
    {
        Transform[] rect_transforms = GetComponentsInChildren<Transform>();

        foreach (Transform t in rect_transforms)
        {
            // The parent check limits this to direct children, so a minion's own children are not
            // deactivated here.
            if ((t.gameObject.name != "minion4_pool") && (t.gameObject.name != "string") && (t.parent == this.transform))
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    public GameObject pop_minion()
    {
        Transform[] rect_transforms = GetComponentsInChildren<Transform>(true);

        GameObject ret = null;
        foreach (Transform t in rect_transforms)
        {
            // Same filter as Awake: the first inactive direct child in hierarchy order is handed
            // out.
            if ((t.gameObject.name != "minion4_pool") && (t.gameObject.name != "string") && (t.parent == this.transform))
            {
                if (!t.gameObject.activeSelf)
                {
                    ret = t.gameObject;
                    ret.SetActive(true);
                    // Hides the first child of the minion's second child. A minion needs at least
                    // two children, the second with a child of its own, or GetChild throws.
                    ret.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                    break;
                }

            }
        }
        // Returns null when nothing is free, so callers must check.
        if (ret == null)
        {
            Debug.Log("minion4 is not found");
            return null;
        }
        return ret;
    }
    public void push_minion(GameObject minion)
    {
        minion.SetActive(false);
    }

    public GameObject call_minion4(Vector3 start_pos, Vector3 end_pos)
    {
        GameObject cur_minion4 = pop_minion();
        if (cur_minion4 == null)
        {
            return null;
        }


        // An end left of start gives x scale −3; anything else, equal x included, gives 3.
        if (start_pos.x > end_pos.x)
        {
            cur_minion4.transform.localScale = new Vector3(-3f, 3f, 3f);
        }
        else
        {
            cur_minion4.transform.localScale = new Vector3(3f, 3f, 3f);
        }

        return cur_minion4;
    }

    public IEnumerator shoot_laser(GameObject cur_minion, Vector3 direction)
    {
        // The direction's z is dropped.
        Vector2 shoot_dir = new Vector2(direction.x, direction.y);

        float timer = 0;

        // Waits 0.2 s before the laser starts.
        yield return new WaitForSeconds(0.2f);

        cur_minion.transform.GetChild(1).GetComponent<laser_ver2>().start_shooting();
        
        // Fires every frame until 0.8 s of deltaTime has built up.
        while (timer < 0.8f)
        {
            cur_minion.transform.GetChild(1).GetComponent<laser_ver2>().Fire(shoot_dir);

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        cur_minion.transform.GetChild(1).GetComponent<laser_ver2>().stop_shooting();
        // Deactivation returns the minion to the pool.
        this.push_minion(cur_minion);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
