/*
 * Minion that swaps places with Alice. use_minion sends Alice toward the minion's spot and the
 * minion toward Alice's center at equal and opposite speed, then puts Alice into fly_after_switch.
 * The put and retrieve hooks drive pickup_script's phases and events. switch_attack_called
 * releases Alice from the swap, so the coroutine stops steering her.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class static_minion_pos_minion : static_minion_base
{
    public float min_switch_time = .4f;
    public float max_switch_speed = 50f;
    public float min_hold_time;
    public float theshold_distance;
    private float timer;
    private float tot_switch_time;
    Vector3 player_start_pos, player_end_pos,
    minion_start_pos, minion_end_pos;

    /// <summary>
    /// This field initializer runs once when the component is constructed, so it keeps whatever
    /// alice_reference.instance held at that moment.
    /// </summary>
    GameObject alice_ref = alice_reference.instance;

    public pos_minion_states_manager pickup_script;
    private bool alice_in_switching = false;
    public follow_attack_minion follow_attack_minion_script;
    void Start()
    {
        // Overwrites any inspector value; with the defaults of 0.4 s and 50, the threshold is 20
        // units.
        theshold_distance = min_switch_time * max_switch_speed;
        
    }
    public override void use_minion()
    {
        if (!available_for_use)
        {
            Debug.Log("Sorry not available for use");
            return;
        }
        available_for_put = false;
        available_for_use = false;
        available_for_retreive = false;
        alice_in_switching = true;
        start_switch();
        
    }
    private void start_switch()
    {
        player_start_pos = alice_ref.transform.position;        // switch direction
        minion_start_pos = transform.position;
        minion_end_pos = alice_center.transform.position;
        
        // Offsets by Alice's position relative to alice_center, so her center lands where the
        // minion started.
        player_end_pos = minion_start_pos + ( alice_ref.transform.position - alice_center.transform.position );
        StartCoroutine(switch_process());
    }
    IEnumerator switch_process()
    {
        bool hold = true;
        timer = 0;

        Rigidbody2D alice_rig = alice_ref.GetComponent<Rigidbody2D>();
        Rigidbody2D object_rig = GetComponent<Rigidbody2D>();

        float distance = world_reference.dis_of_two(minion_start_pos, minion_end_pos);
        float velocity;
        float required_switch_time;
        // Far swaps run at max_switch_speed, and near ones take min_switch_time: at 30 units the
        // swap takes 0.6 s at speed 50, and at 8 units it takes 0.4 s at speed 20.
        if(distance >= theshold_distance)
        {
            velocity = max_switch_speed;
            required_switch_time = distance / velocity;
        }
        else
        {
            required_switch_time = min_switch_time;
            velocity = distance / min_switch_time;
        }
        tot_switch_time = required_switch_time;
        
        // Points from Alice's center to the minion; Alice moves along this vector and the minion
        // against it, both reapplied every frame.
        Vector2 switch_vel = (minion_start_pos - minion_end_pos).normalized * velocity;
        
        alice_rig.velocity = switch_vel;
        object_rig.velocity = switch_vel * -1;


        alice_ref.GetComponent<alice.FSM>().set_pos_minion_used(gameObject);
        alice_ref.GetComponent<alice.FSM>().TransitionState(alice.StateType.switching);
        
        while (timer < required_switch_time)
        {
            if (alice_in_switching)
            {
                alice_rig.velocity = switch_vel;
            }
            object_rig.velocity = switch_vel * -1;

            // Releasing Space on any frame before min_hold_time marks a tap, which stops both
            // bodies when the swap ends; holding Space lets them keep their velocity.
            if (!Input.GetKey(KeyCode.Space) && timer < min_hold_time)
            {
                hold = false;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        if (!hold)
        {
            object_rig.velocity = Vector3.zero;
            
            if (alice_in_switching)
            {
                alice_rig.velocity = Vector3.zero;
            }
            
        }       
        if (alice_in_switching)
        {
            alice_ref.GetComponent<alice.FSM>().TransitionState_strong(alice.StateType.fly_after_switch);
        }

        available_for_put = false;
        available_for_use = true;
        available_for_retreive = true;
    }

    /// <summary>
    /// Each hook sets current_state before raising events, so handlers already see the new phase.
    /// </summary>
    public override void Start_of_put_minion()
    {
        pickup_script.current_state = pos_minion_states_manager.pick_state.putting;
        pickup_script.event_PutMinion();
    }
    public override void End_of_put_minion()
    {
        pickup_script.current_state = pos_minion_states_manager.pick_state.still;
        pickup_script.event_PutMinionFin(pickup_script.current_state);
        pickup_script.event_PauseMinion();
    }
    public override void Start_of_retrieve_minion()
    {
        pickup_script.current_state = pos_minion_states_manager.pick_state.retrieving;
        pickup_script.event_PauseMinionFin(pickup_script.current_state);
        pickup_script.event_RetrieveMinion();
    }

    public override void End_of_retrieve_minion()
    {

        pickup_script.current_state = pos_minion_states_manager.pick_state.fin;
        pickup_script.event_RetrieveFin();
    }
    public void switch_attack_called()
    {
        alice_in_switching = false;
    }
    
    /// <summary>
    /// Before the first swap both values are 0; after it, timer is at least the total, so the
    /// result can be zero or negative.
    /// </summary>
    public float get_remaining_time()
    {
        return tot_switch_time - timer;
    }
    public float get_tot_time()
    {
        return tot_switch_time;
    }
}
