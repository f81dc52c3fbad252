/*
 * A skill that starts on right-click, waits for the button to be released, spends MP, and sends
 * pooled minions toward the mouse point from a ring of directions. The target is limited to
 * max_range. A cooldown and an MP check gate the start, and MP is checked again on release. The
 * pack's selection lock is held from the start and released on both exits. If the player is idling
 * or walking, the player also hops away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using alice;
using DataStructures.PriorityQueue;

public class triangle_attack :quick_cast_use
{
    public GameObject pool;
    public minion_pool pool_script;
    public alice.FSM alice_script;
    public MP_bar MP_script;
    public int num_of_attack;
    public float distance;
    public float time_div_each_wave;
    public float time_div_each_minion;
    public bool second_wave;
    public float skill_range;
    public float cooldown;
    private float _next_use_available;
    public float jump_speed;
    public Vector2 jump_dir;
    public float max_range;
    public float MP_consumed;
    // Start is called before the first frame update
    void Start()
    {
        alice_script = alice_reference.instance.GetComponent<alice.FSM>();
        MP_script = alice_script.static_parameter.MP_script;
    }

    public override void use_skill()
    {
        // The cooldown starts when the button is pressed, not when it is released.
        if (Time.time < _next_use_available)
            return;
        if (MP_script.check_enough(MP_consumed))
        {
            StartCoroutine(use_triangle_attack());
            _next_use_available = Time.time + cooldown;
        }
    }

    IEnumerator use_triangle_attack()
    {
        lock_choose_skill();
        while (!Input.GetMouseButtonUp(1))
        {
            
            yield return null;
        }

        if (!MP_script.check_enough(MP_consumed))
        {
            Debug.Log("not enough MP to cast triangle_attack");
            unlock_choose_skill();
            yield break;
        }

        MP_script.minus_MP(MP_consumed);
        MP_script.add_refill_MP(MP_consumed);



        Vector3 attack_end_pos = world_reference.get_mouse_position();
        Vector3 attack_start_pos = transform.position;
        attack_end_pos.z = 0;
        attack_start_pos.z = 0;
        Vector3 end_pos;
        // The target is clamped to max_range from this object; e.g. a range of 5 with the mouse 8
        // units away gives a point 5 units along that line.
        if((attack_end_pos-attack_start_pos).magnitude>max_range)
        {
            end_pos = attack_start_pos + max_range * (attack_end_pos - attack_start_pos).normalized;
        }
        else
        {
            end_pos = attack_end_pos;
        }


        alice.FSM alice_FSM_script = world_reference.get_player().GetComponent<alice.FSM>();
        Debug.Log(alice_FSM_script.currentState_name);
        if (alice_FSM_script.check_in_state(alice.StateType.idle_and_walk))
        {
            Debug.Log("jump!");
            alice_FSM_script.gameObject.transform.position += new Vector3(0, 0.2f, 0);
            alice_FSM_script.TransitionState(alice.StateType.triangle_attack_state);
            Debug.Log(attack_end_pos.x > attack_start_pos.x);
            // With a positive jump_dir.x, the hop goes to the side opposite the target.
            if (attack_end_pos.x>attack_start_pos.x)
            {
                alice_FSM_script.MoveAt(new Vector2(-1 * jump_dir.x, jump_dir.y), jump_speed);
                alice_FSM_script.Flip(true);
            }
            else
            {
                alice_FSM_script.MoveAt(new Vector2(jump_dir.x, jump_dir.y), jump_speed);
                alice_FSM_script.Flip(false);
            }
            
        }

        Quaternion rotation = get_rotation_for_dir();
        attack_with_route(attack_start_pos, end_pos, rotation);

        // The lock is released as soon as the minions are sent off; their motion then runs on
        // their own coroutines.
        unlock_choose_skill();


    }

    void attack_with_route(Vector3 start_pos, Vector3 end_pos, Quaternion rotation)
    {
        // Starting from up, each step turns the direction by 360/num_of_attack degrees before it
        // is used, so 3 attacks use directions at 120, 240 and 360 degrees from up. Each minion
        // stops skill_range short of the target, back along its own direction.
        Vector3 dir = Vector3.up;
        for (int ii = 0; ii < num_of_attack; ii++)
        {
            dir = rotation * dir;
            attack_at_dir_with_route(start_pos, end_pos - dir * skill_range, dir);
        }
    }

    void attack_at_dir_with_route(Vector3 start_pos, Vector3 end_pos, Vector3 attack_dir)
    {
        GameObject pooled_object = pool_script.pop_minion();
        // If the pool has no free minion, that direction gets no minion.
        if (pooled_object == null)
            return;
        triangle_attack_minion minion_to_do = pooled_object.GetComponent<triangle_attack_minion>();
        minion_to_do.attack(start_pos, end_pos, attack_dir);

        
    }

    

    Quaternion get_rotation_for_dir()
    {
        float rot_angle = 360f / num_of_attack;
        return Quaternion.Euler(0, 0, rot_angle);
    }

    Quaternion get_half_rotation_for_dir()
    {
        float rot_angle = 180f / num_of_attack;
        return Quaternion.Euler(0, 0, rot_angle);
    }
}
