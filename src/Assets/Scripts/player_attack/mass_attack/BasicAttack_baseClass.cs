using System.Collections.Generic;
using UnityEngine;

public class BasicAttack_baseClass : MonoBehaviour
{
    protected List<GameObject> minions = new List<GameObject>();
    protected MinionPool_interface minion_pool_interface;

    // cancel the attack in progress: stop moving the minions and give them back to the pool
    public void stopShoot()
    {
        StopAllCoroutines();
        foreach (GameObject minion in minions)
        {
            if (minion == null)
            {
                continue;
            }
            // the retreive part turns the collider off
            Collider2D minion_collider = minion.GetComponent<Collider2D>();
            if (minion_collider != null)
            {
                minion_collider.enabled = true;
            }
            minion_pool_interface.push_minion(minion);
        }
        minions.Clear();
    }
}
