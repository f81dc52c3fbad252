/*
 * Implements a laser swing skill with two cooldowns. use_skill enforces min_interval_each between
 * uses and keeps three slots that each recharge for interval seconds. A granted use aims until the
 * right mouse button is released. Then every active laser minion is charged MP_needed_each and
 * told to swing at the mouse position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class laser_swing_use : quick_cast_use
{
    public alice.FSM alice_script;
    List<float> next_cast_times;
    public float interval;
    public float next_cast_time_each;
    public float min_interval_each;

    MP_bar MP_script;
    public float MP_needed_each;

    // Start is called before the first frame update
    void Start()
    {
        alice_script = alice_reference.instance.GetComponent<alice.FSM>();

        next_cast_times = new List<float>{0f,0f,0f};

        MP_script = alice_script.static_parameter.MP_script;
    }

    public override void use_skill(){

        // The short gap is restarted on every call that passes this check, even when no slot turns
        // out to be free.
        if(Time.time < next_cast_time_each)
            return;

        next_cast_time_each = Time.time + min_interval_each;

        // Uses the slot that frees earliest. With interval 6 and slots at 0,0,0, a use at t=1 sets
        // the first slot to 7, and the next use takes the second slot.
        float next_avaliable_minion_time = next_cast_times.Min();

        if(Time.time >= next_avaliable_minion_time){
            StartCoroutine(aimingFor_LaserSwing());
            int next_cast_index = next_cast_times.IndexOf(next_avaliable_minion_time);
            next_cast_times[next_cast_index] = Time.time + interval;
        }
    }

    IEnumerator aimingFor_LaserSwing(){

        lock_choose_skill();

        while(!Input.GetMouseButtonUp(1)){
            Debug.Log("aiming");
            yield return null;
        }

        callLaserMinion_forShooring(world_reference.get_mouse_position());

        unlock_choose_skill();
    }

    public void callLaserMinion_forShooring(Vector3 mouse_pos){

        Transform minion_container = world_reference.instance.transform.GetChild(3).GetChild(1);

        foreach(Transform laser_minion_t in minion_container){

            if(laser_minion_t.gameObject.activeSelf == true){

                // Stops at the first minion that cannot be paid for, so minions earlier in the
                // hierarchy fire first.
                if(!MP_script.check_enough(MP_needed_each)){
                    break;
                }

                MP_script.minus_MP(MP_needed_each);
                laser_minion_t.gameObject.GetComponent<laser_minion>().cast_laser_swing_skill(world_reference.get_mouse_position());

            }
        }
    }
}
