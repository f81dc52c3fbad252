/*
 * A minion pool that hands out minions in the order a time-keyed priority queue gives them,
 * instead of taking the first inactive child. Newly created minions are keyed by their creation
 * time. Minions pushed back are keyed by their next attack time.
 */
using System.Collections.Generic;
using UnityEngine;
using DataStructures.PriorityQueue;

public class pos_minion_pool : static_minion_pool_base
{
    PriorityQueue<GameObject,float> minion_heap = new PriorityQueue<GameObject, float>(-10);

    public override GameObject pop_minion()
    {
        if (minion_heap.Count() > 0)
        {
            GameObject to_pop = minion_heap.Pop();
            // If the popped minion is still active, it has already left the queue and null is
            // returned.
            if (!to_pop.activeSelf)
            {
                minion_out.Add(to_pop);
                to_pop.GetComponent<static_minion_base>().initialize_when_poped();
                to_pop.SetActive(true);
                to_pop.GetComponent<static_minion_base>().put_minion();
                return to_pop;
            }
        }
        return null;
    }

    public override void push_minion(GameObject pushed_minion)
    {
        // The key comes from the minion's follow attack script, so every pushed minion must carry
        // static_minion_pos_minion.
        minion_heap.Insert(pushed_minion, pushed_minion.GetComponent<static_minion_pos_minion>().follow_attack_minion_script.get_next_attack_time());
        minion_out.Remove(pushed_minion);
        pushed_minion.SetActive(false);
    }

    protected override void clear_minions()
    {
        while (minion_heap.Count() > 0)
        {
            minion_heap.Pop();
        }
        minion_out.Clear();

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public override GameObject create_one_minion()
    {
        GameObject created_minion =  base.create_one_minion();
        minion_heap.Insert(created_minion, Time.time);
        return created_minion;
    }
}
