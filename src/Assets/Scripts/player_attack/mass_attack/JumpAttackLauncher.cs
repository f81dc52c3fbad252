/*
 * Launches minion_num minions from the pool at Alice's child 0. Each one runs its own coroutine
 * that strikes outward and then returns to the pool. The minions list lets the base class's
 * stopShoot hand back any that are still out.
 */
using System.Collections;
using UnityEngine;

public class JumpAttackLauncher : BasicAttack_baseClass
{
    public GameObject Minion_pool;
    public int minion_num = 1;
    public float attack_distance;
    public float attack_time;
    public float retreive_time;

    private Transform alice_center;

    void Start()
    {
        minion_pool_interface = Minion_pool.GetComponent<MinionPool_interface>();
        alice_center = alice_reference.instance.transform.GetChild(0);
    }

    // fire toward the side alice is facing, the minions spread up and down around it
    public void shoot()
    {
        bool right = alice_reference.instance.transform.localScale.x > 0;
        for (int i = 0; i < minion_num; ++i)
        {
            GameObject minion = minion_pool_interface.pop_minion();
            // An empty pool ends the launch early; minions already launched keep going.
            if (minion == null)
            {
                return;
            }
            minions.Add(minion);

            // With 3 minions facing right, the directions are (1,-1), (1,0) and (1,1), normalized
            // and scaled by attack_distance: at 2, the middle one reaches (2, 0).
            Vector3 offset = new Vector3(right ? 1f : -1f, i - (minion_num - 1) / 2f, 0).normalized * attack_distance;
            minion.transform.position = alice_center.position;
            minion.transform.localScale = new Vector3(right ? 3f : -3f, 3f, 3f);
            StartCoroutine(minion_movement(minion, offset));
        }
    }

    // strike outward while following alice, then come back to her and return to the pool
    IEnumerator minion_movement(GameObject minion, Vector3 offset)
    {
        minion.GetComponent<Animator>().Play("Base Layer.attack");

        float timer = 0;
        while (timer < attack_time)
        {
            // Measured from Alice's current position each frame, so the strike moves with her.
            minion.transform.position = alice_center.position + offset * (timer / attack_time);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;
        minion.GetComponent<Collider2D>().enabled = false;
        Vector3 retreive_start_pos = minion.transform.position;
        while (timer < retreive_time)
        {
            timer += Time.deltaTime;
            minion.transform.position = Vector3.Lerp(retreive_start_pos, alice_center.position, timer / retreive_time);
            yield return null;
        }
        // The collider, turned off for the return, is restored before pooling.
        minion.GetComponent<Collider2D>().enabled = true;
        minion_pool_interface.push_minion(minion);
        minions.Remove(minion);
    }
}
