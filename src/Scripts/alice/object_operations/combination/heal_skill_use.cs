/*
 * Implements a channelled heal. use_skill checks for enough MP and missing health, plays the start
 * effect, and runs a coroutine that heals every heal_interval seconds while the right mouse button
 * is held. The loop ends on release, when MP runs short, or when health is full. It then plays the
 * end effect and unlocks skill choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class heal_skill_use : quick_cast_use
{
    public alice.FSM alice_script;
    public float heal_interval;
    public float heal_amount;
    public float last_heal_time;

    public MP_bar MP_script;

    // Start is called before the first frame update
    void Start()
    {
        alice_script = alice_reference.instance.GetComponent<alice.FSM>();
        MP_script = alice_script.static_parameter.MP_script;
    }

    public override void use_skill(){

        if (! MP_script.check_enough(heal_amount) || alice_script.parameter.health >= alice_script.parameter.max_health){
            return;
        }

        // place animation

        alice_reference.instance.GetComponent<Animator>().Play("effect.heal_magic_start");



        StartCoroutine(continous_healing());
    }

    IEnumerator continous_healing(){
        lock_choose_skill();
        while (! Input.GetMouseButtonUp(1) && MP_script.check_enough(heal_amount) && alice_script.parameter.health < alice_script.parameter.max_health){

            // Rate-limits healing by time stamp. With heal_interval 0.5 and a heal at 3.0, the
            // next heal comes on the first frame after 3.5.
            if(Time.time > last_heal_time + heal_interval){
                heal();
                last_heal_time = Time.time;
            }

            yield return null;
        }

        alice_reference.instance.GetComponent<Animator>().Play("effect.heal_magic_end", -1, .1f);
        unlock_choose_skill();
    }

    void heal(){

        

        // Each tick spends heal_amount MP and restores the same amount of health, clamped to
        // max_health.
        if (MP_script.check_enough(heal_amount)){
            MP_script.minus_MP(heal_amount);

            alice_script.parameter.health += heal_amount;

            if(alice_script.parameter.health > alice_script.parameter.max_health){
                alice_script.parameter.health = alice_script.parameter.max_health;
            }
        }
    }
}
