/*
 * Implements a one-shot heal tied to the player FSM. use_skill starts healing_process, which
 * switches into the healing state, shows effects, waits part1_pause_time, heals once, hides
 * effects, waits part3_pause_time and then forces the intermediate state. OnStateLeave stops the
 * process and closes the effects if it is cut short. openEffects and closeEffects share
 * effect_active and closeEffect_coroutine. Closing plays the effect animation backwards, and the
 * container is hidden later only if the effects were not reopened in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class heal_skill_use_ver2 : quick_cast_use
{
    public enum states{part1_pausing, part2_healing, part3_pausing}
    public float MP_required = 5;
    public float heal_amount = 5;
    public float part1_pause_time;
    public float part3_pause_time;

    public alice.FSM alice_script;

    public MP_bar MP_script;

    public GameObject indicator;
    Coroutine healing_process_coroutine;
    public GameObject animator_container;
    public Animator healing_animator;
    bool playing_healing_anim;
    bool effect_active;

    Coroutine closeEffect_coroutine;
    public float animation_close_time;

    void Start(){
        alice_script = alice_reference.instance.GetComponent<alice.FSM>();
        MP_script = alice_script.static_parameter.MP_script;
    }

    public void OnStateLeave(){
        Debug.Log("leaving state");
        // Only a started process needs stopping. Effects are closed here because the stopped
        // coroutine would never reach closeEffects.
        if(healing_process_coroutine != null){
            StopCoroutine(healing_process_coroutine);
            closeEffects();
        }
    }

    public override void use_skill(){

        if (! MP_script.check_enough(MP_required) || alice_script.parameter.health >= alice_script.parameter.max_health){
            // if insufficent MP or already full HP, skill not performed
            return;
        }

        healing_process_coroutine = StartCoroutine(healing_process());
    }

    IEnumerator healing_process(){

        alice_script.TransitionState(alice.StateType.healing);

        // The transition may be refused, and in that case nothing is played or healed.
        if(alice_script.check_in_state(alice.StateType.healing)){
            // part1 transisting in
            openEffects();
            alice_script.play_animation("healing");
            yield return new WaitForSeconds(part1_pause_time);

            // part2 healing
            heal();

            // part3 wait AFTER healing
            closeEffects();
            yield return new WaitForSeconds(part3_pause_time);

            alice_script.TransitionState_strong(alice.StateType.intermediate);
        }

        
    }



    public void openEffects(){

        if(effect_active == false){
           Debug.Log("opening effect");
            indicator.SetActive(true);

            // Cancels a pending hide, so a quick reopen keeps the container visible.
            if(closeEffect_coroutine != null){
                StopCoroutine(closeEffect_coroutine);
            }

            effect_active = true;
            animator_container.SetActive(true);
            healing_animator.Play("heal_effects", -1, 0f);
            healing_animator.SetFloat("play_speed", 1f);
        }
        
    }

    public void closeEffects(){

        if(effect_active == true){
            Debug.Log("closing effect");

            indicator.SetActive(false);

            closeEffect_coroutine = StartCoroutine(closeAnimator());

            // When the forward clip has already finished, restarting it at its end lets the
            // negative play_speed run it back from there.
            if(healing_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){
                healing_animator.Play("heal_effects", -1, 1f);
            }
            healing_animator.SetFloat("play_speed", -1f);


            effect_active = false;
        }
        
    }

    IEnumerator closeAnimator(){
        yield return new WaitForSeconds(animation_close_time);

        // A reopen during the wait sets effect_active again, so the container stays on.
        if(effect_active == false){
            animator_container.SetActive(false);
        }
    }

    public void heal(){
        // MP is checked again because it may have dropped during the part1 pause.
        if (MP_script.check_enough(MP_required)){
            MP_script.minus_MP(MP_required);
            alice_script.parameter.health += heal_amount;

            if(alice_script.parameter.health > alice_script.parameter.max_health){
                alice_script.parameter.health = alice_script.parameter.max_health;
            }
        }
    }
}
