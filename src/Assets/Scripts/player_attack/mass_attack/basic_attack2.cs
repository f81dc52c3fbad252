/*
 * Player attack that launches pooled minions along scripted paths and pulls them back. shoot takes
 * minion_num minions from minion3_pool and faces them by comparing the x of its start and end
 * points. It then starts one minion_movement coroutine per minion with that minion's index. Each
 * coroutine runs a wind-up phase of attack_time_20 seconds, an attack phase of attack_time_80
 * seconds and a hold of hold_time seconds. It then spends retreive_time seconds flying back to the
 * character's first child, hands the minion back to the pool and drops it from the minions list.
 * Index 0 follows the Route child's curve, index 1 moves along a straight line, and index 2
 * follows the curve mirrored vertically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class basic_attack2 : BasicAttack_baseClass, basic_attack_base, launcher
{
    /// <summary>
    /// Object whose minion3_pool component supplies the minions; Start reads it.
    /// </summary>
    public GameObject Minion3_pool;
    private minion3_pool pool_script;
    /// <summary>
    /// The three exit times that return_times hands out, in this order.
    /// </summary>
    public float exit_time_next_attack;
    public float exit_time_move;
    public float exit_time_normal_exit;

    /// <summary>
    /// Minions per shot. Indexes 0, 1 and 2 have their own paths in minion_movement; any other
    /// index goes straight to the return.
    /// </summary>
    public int minion_num = 2;
    public Route route_script;

    /// <summary>
    /// Lengths in seconds of the wind-up and attack phases, which map onto route fractions 0–0.2
    /// and 0.2–1.
    /// </summary>
    public float attack_time_20;
    public float attack_time_80;
    public float hold_time;
    public float retreive_time;

    /// <summary>
    /// First child of the character; minions start from its position and fly back to it.
    /// </summary>
    private Transform alice_center;
    // Start is called before the first frame update
    void Start()
    {
        // route_script is taken from this object's first child, replacing any inspector value.
        pool_script = Minion3_pool.GetComponent<minion3_pool>();
        minion_pool_interface = pool_script;
        alice_center = alice_reference.instance.transform.GetChild(0);
        route_script = this.transform.GetChild(0).gameObject.GetComponent<Route>();
    }

    // version1: generate minion3 according to the mouse position, to generate a arc shape
    public void shootAt(Vector3 dir)
    {
        // The shot runs from this object's position toward that position plus dir; shoot only
        // compares the x of the two points.
        shoot(this.transform.position, this.transform.position + dir);
    }

    // version2: generate minion3 in an arc from bottom to up
    public void shoot(Vector3 start, Vector3 end)
    {
        play_music();
        
        // the new minions go in front of any still out from the last shot
        for(int i = 0; i < minion_num; ++i)
        {
            minions.Insert(i, pool_script.pop_minion());
        }

        // Start and end only decide facing: an end to the right of start gives scale x 3 and
        // rightward paths, and anything else, equal x included, mirrors to the left.
        if (start.x < end.x)
        {
            for(int i = 0; i < minion_num; ++i)
            {
                // pop_minion returns null when no minion is free, and such slots are skipped.
                if (minions[i] == null)
                {
                    continue;
                }
                // The coroutine's first step moves the minion again, to alice_center.
                minions[i].transform.position = this.transform.position;
                minions[i].transform.localScale = new Vector3(3f, 3f, 3f);
                // The index passed here picks the path in minion_movement.
                StartCoroutine(minion_movement(minions[i], i ,true));
            }
        }
        else
        {
            for (int i = 0; i < minion_num; ++i)
            {
                if (minions[i] == null)
                {
                    continue;
                }
                minions[i].transform.position = this.transform.position;
                minions[i].transform.localScale = new Vector3(-3f, 3f, 3f);
                StartCoroutine(minion_movement(minions[i], i, false));
            }
        }
    }

    IEnumerator minion_movement(GameObject minion, int minion_idx, bool right = true)
    {
        // Captured once, so the whole path is relative to where the character's center was at
        // launch, not where it moves later.
        Vector3 start_pos = alice_center.position;

        minion.transform.position = start_pos;
        float timer = 0;
        Animator minion_animator = minion.GetComponent<Animator>();
        // idle and moving up
        if(minion_idx == 0)
        {
            minion_animator.Play("Base Layer.basic_attack2_idle");

            timer = 0;
            while(timer < attack_time_20)
            {
                // The wind-up samples route fractions 0 to 0.2: halfway through attack_time_20 it
                // reads get_route(0.1).
                Vector3 cur_route = route_script.get_route(timer/ attack_time_20 * 0.2f);

                if (right)
                {
                    minion.transform.position = start_pos + new Vector3(cur_route.x, cur_route.y, 0);
                }
                else
                {
                    // A leftward shot mirrors only the route's x.
                    minion.transform.position = start_pos + new Vector3(-1f * cur_route.x, cur_route.y, 0);
                }
                timer += Time.deltaTime;
                yield return null;
            }

            timer = 0;

            while (timer < attack_time_80)
            {
                // play the attack animation and move
                minion_animator.Play("Base Layer.attack");

                // The attack phase maps onto 0.2–1: halfway through attack_time_80 it reads 0.5 ×
                // 0.8 + 0.2 = 0.6.
                Vector3 cur_route = route_script.get_route(timer / attack_time_80 * 0.8f + 0.2f);

                if (right)
                {
                    minion.transform.position = start_pos + new Vector3(cur_route.x, cur_route.y, 0);
                }
                else
                {
                    minion.transform.position = start_pos + new Vector3(-1f * cur_route.x, cur_route.y, 0);
                }
                timer += Time.deltaTime;
                yield return null;
            }

            minion_animator.Play("Base Layer.basic_attack2_retreive");

            // The loop ends once timer reaches attack_time_80, which can fall short of fraction 1,
            // so the minion is snapped to the route's endpoint.
            Vector3 cur_route_2 = route_script.get_route(1f);

            if (right)
            {
                minion.transform.position = start_pos + new Vector3(cur_route_2.x, cur_route_2.y, 0);
            }
            else
            {
                minion.transform.position = start_pos + new Vector3(-1f * cur_route_2.x, cur_route_2.y, 0);
            }

            // Zeroes the rigidbody's velocity so the minion stays put during the hold.
            minion.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            yield return new WaitForSeconds(hold_time);

        }
        // idle and moving to middle
        else if (minion_idx == 1)
        {
            minion_animator.Play("Base Layer.basic_attack2_idle");

            timer = 0;

            while (timer < attack_time_20)
            {
                if (right)
                {
                    // The wind-up backs the minion off 1 unit against its facing, linearly over
                    // attack_time_20.
                    minion.transform.position = start_pos + Vector3.left * 1f * (timer / attack_time_20);
                }
                else
                {
                    minion.transform.position = start_pos + Vector3.right * 1f * (timer / attack_time_20);
                }

                timer += Time.deltaTime;
                yield return null;
            }

            // play the attack animation and move
            minion_animator.Play("Base Layer.attack");

            timer = 0;
            while (timer < attack_time_80)
            {
                if(right)
                {
                    // The attack starts from the backed-off point and travels 6 units toward the
                    // facing, from start −1 to start +5 in x for a rightward shot. Halfway
                    // through, the minion is at start +2.
                    minion.transform.position = start_pos + Vector3.right * 6f * (timer / attack_time_80) + Vector3.left * 1f;
                }
                else
                {
                    minion.transform.position = start_pos + Vector3.left * 6f * (timer / attack_time_80) + Vector3.right * 1f;
                }

                timer += Time.deltaTime;
                yield return null;
            }

            // No snap here: the minion stays where the last frame put it, just short of start +5.
            minion_animator.Play("Base Layer.basic_attack2_retreive");

            minion.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            yield return new WaitForSeconds(hold_time);
        }
        else if(minion_idx == 2)
        {
            minion_animator.Play("Base Layer.basic_attack2_idle");
            timer = 0;
            while (timer < attack_time_20)
            {
                Vector3 cur_route = route_script.get_route(timer / attack_time_20 * 0.2f);

                if (right)
                {
                    // Index 2 negates the route's y, mirroring index 0's path vertically.
                    minion.transform.position = start_pos + new Vector3(cur_route.x, -1f * cur_route.y, 0);
                }
                else
                {
                    minion.transform.position = start_pos + new Vector3(-1f * cur_route.x, -1f * cur_route.y, 0);
                }
                timer += Time.deltaTime;
                yield return null;
            }

            // play the attack animation and move
            minion_animator.Play("Base Layer.attack");

            timer = 0;

            while (timer < attack_time_80)
            {
                Vector3 cur_route = route_script.get_route(timer / attack_time_80 * 0.8f + 0.2f);

                if (right)
                {
                    minion.transform.position = start_pos + new Vector3(cur_route.x, -1f * cur_route.y, 0);
                }
                else
                {
                    minion.transform.position = start_pos + new Vector3(-1f * cur_route.x, -1f * cur_route.y, 0);
                }
                timer += Time.deltaTime;
                yield return null;
            }

            minion_animator.Play("Base Layer.basic_attack2_retreive");

            Vector3 cur_route_2 = route_script.get_route(1f);

            if (right)
            {
                minion.transform.position = start_pos + new Vector3(cur_route_2.x, -1f * cur_route_2.y, 0);
            }
            else
            {
                minion.transform.position = start_pos + new Vector3(-1f * cur_route_2.x, -1f * cur_route_2.y, 0);
            }

            minion.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            yield return new WaitForSeconds(hold_time);
        }
        
        timer = 0;
        // The collider is off during the return, so the flying-back minion makes no contacts.
        minion.GetComponent<Collider2D>().enabled = false;
        Vector3 retreive_start_pos = minion.transform.position;
        while (timer < retreive_time)
        {
            timer += Time.deltaTime;
            // The end point is read each frame, so the minion follows the character if it moves.
            // timer grows before the Lerp, so the last frame reaches a fraction of at least 1, and
            // Lerp clamps it onto the center.
            minion.transform.position = Vector3.Lerp(retreive_start_pos, alice_center.position, timer / retreive_time);
            yield return null;
        }
        // The collider is re-enabled before deactivation, so the next pop gets it enabled.
        minion.GetComponent<Collider2D>().enabled = true;
        minion.SetActive(false);
        pool_script.push_minion(minion);
        // Remove drops the first matching entry from the inherited minions list.
        minions.Remove(minion);
    }

    public string get_animation_name()
    {
        return "Base Layer.basic_attack2";
    }

    /// <summary>
    /// Callers read these by position: next attack, move, normal exit.
    /// </summary>
    public List<float> return_times()
    {
        List<float> ret = new List<float>() { exit_time_next_attack, exit_time_move, exit_time_normal_exit };
        return ret;
    }

    void play_music()
    {
        // Plays the "basic_attack2" sound through the shared sound reference.
        common_sound_reference.instance.play_music("basic_attack2");
    }
}
