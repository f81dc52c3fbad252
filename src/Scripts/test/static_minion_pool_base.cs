/*
 * Keeps a pool of minion instances as children of this object. Inactive children are free, and
 * minion_out lists the ones handed out. Start fills the pool with debug_default_num minions,
 * reload rebuilds it, and subclasses can change which free minion is chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class static_minion_pool_base : MonoBehaviour
{
    public List<GameObject> minion_out;
    public int debug_default_num = 3;
    public GameObject minion_prototype;

    public float put_time;
    public float retreive_time;
    public float max_magnitude;
    public int tot_in_pool;

    void Start()
    {
        reload(debug_default_num);
    }

    virtual public GameObject pop_minion()
    {
        foreach (Transform child in transform)
        {
            // The first inactive child is handed out, then initialized, activated and put, in that
            // order, since put starts a coroutine and that needs an active object.
            if (!child.gameObject.activeSelf)
            {
                minion_out.Add(child.gameObject);
                child.gameObject.GetComponent<static_minion_base>().initialize_when_poped();
                child.gameObject.SetActive(true);
                child.gameObject.GetComponent<static_minion_base>().put_minion();
                return child.gameObject;
            }
        }
        return null;
    }

    virtual public void push_minion(GameObject pushed_minion)
    {
        minion_out.Remove(pushed_minion);
        pushed_minion.SetActive(false);
    }

    virtual public void reload(int num_minion)
    {
        tot_in_pool = num_minion;
        clear_minions();
        for (int ii = 0; ii < num_minion; ii++)
        {
            create_one_minion().SetActive(false);
        }
    }

    virtual protected void clear_minions()
    {
        minion_out.Clear();
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    virtual public GameObject create_one_minion()
    {
        GameObject created_minion = Instantiate(minion_prototype);
        created_minion.transform.parent = transform;
        created_minion.GetComponent<static_minion_base>().initialize(put_time, retreive_time, max_magnitude);
        return created_minion;
    }

    public bool isEmpty()
    {
        // The pool counts as empty when every minion is out; e.g. 3 out with tot_in_pool at 3.
        return minion_out.Count == tot_in_pool;
    }
}
