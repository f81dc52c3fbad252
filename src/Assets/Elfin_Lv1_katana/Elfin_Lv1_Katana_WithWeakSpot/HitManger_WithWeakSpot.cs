/*
 * Routes collider hits on an enemy either through a weak-spot check or straight to damage, and
 * drives enemy_AI state changes toward hit, break or death states. OnStarting builds the windowed
 * bulletRecorder and fetches the weak spot component, so it must run before wasHit. When
 * only_weak_spot is set, the weak spot's checkHit result selects blocked, damaged or broken
 * handling; otherwise effect, damage, recording and checkTransition run in a row. Health is read
 * from enemy_AI.shared_parameter by every check, and the base recorder keeps each bullet name so
 * one bullet counts once.
 */
using UnityEngine;
using System;
  
using Random = UnityEngine.Random;

public class HitManger_WithWeakSpot : simpleHitManager
{
    /// <summary>
    /// State name entered by checkTransition when weak-spot mode is on and the weak spot reports
    /// broken.
    /// </summary>
    public string hit_break_name;

    /// <summary>
    /// When true, only hits the weak spot accepts deal damage; toggled by enableWeakSpot and
    /// disableWeakSpot.
    /// </summary>
    public bool only_weak_spot;
    public Transform weak_spot_container;
    protected WeakSpot_InHitManager_interface weak_spot_script;

    /// <summary>
    /// Each effect container is optional: it is null-checked and its command component is executed
    /// after the matching outcome.
    /// </summary>
    public Transform blocked_effect_container;
    public Transform hitButNotBroke_effect_container;
    public Transform broke_effect_container;

    public void enableWeakSpot(){
        only_weak_spot=true;
    }
    public void disableWeakSpot(){
        only_weak_spot=false;
    }

    protected override void OnStarting()
    {
        // This windowed recorder supplies the hit count that checkTransition compares in
        // non-weak-spot mode.
        bulletRecorder=new bullet_recorder2(record_period_hitTimesCheck);
        hit_effect_script=hit_effect_container.GetComponent<command>();
        weak_spot_script= weak_spot_container.GetComponent<WeakSpot_InHitManager_interface>();

    }
    public override void wasHit(Collider2D col)
    {
        //we dont allow duplicated damage
       var damage_info=col.gameObject.GetComponent<player_attack>().get_bullet_info();
       // A bullet name already in the recorder, or health at or below zero, skips the hit
       // entirely, so one bullet never damages twice and a dead enemy takes no more hits.
       if(!recorder.checkExistence(damage_info.bullet_name) && !checkDeath()){

            if(only_weak_spot){
            //if only weak_spot, check for weak_spot_status
                switch ( weak_spot_script.checkHit(col)){
                    case WeakSpot.hit_result.no_hit:
                    weakness_blocked(col);
                    break;
                    case WeakSpot.hit_result.hit :
                    weakness_hitButNotBroke(col);
                    break;
                    case WeakSpot.hit_result.hit_and_broke :
                    broke(col);
                    break;
                }
            }
            else{
                // Health is deducted and the bullet recorded before checkTransition, which reads
                // the updated health.
                effectAfterHit();
                deductHealth(damage_info);
                addinHitRecord(damage_info);
                checkTransition();
            }

       }


    }

    public void weakness_blocked(Collider2D col){
        Debug.Log("called weakness_blocked");
        // Blocked hits deal no damage but are still recorded, so the same bullet is rejected by
        // checkExistence on later contacts.
        addinHitRecord(getDamageInfo(col));
        //play effect
        if(blocked_effect_container!=null){
            blocked_effect_container.GetComponent<command>().execute();
        }
    }

    public void weakness_hitButNotBroke(Collider2D col){
        Debug.Log("called weakness_hitButNotBroke");
        var info=getDamageInfo(col);
        deductHealth(info);
        addinHitRecord(info);
        // Only a death transition is possible here; without checkTransition a damaging weak-spot
        // hit never enters the hit or break state.
        checkDeathTransit();
        effectAfterHit();
        //play effect
        if(hitButNotBroke_effect_container!=null){
            hitButNotBroke_effect_container.GetComponent<command>().execute();
        }
    }

    public void broke(Collider2D col){
        Debug.Log("called broke");
        var info=getDamageInfo(col);
        deductHealth(info);
        addinHitRecord(info);
        // checkDeathTransit handles health at or below zero, then checkTransition can enter
        // hit_break_name while health is still positive.
        checkDeathTransit();
        checkTransition();
        effectAfterHit();
        //play effect
        if(broke_effect_container!=null){
            broke_effect_container.GetComponent<command>().execute();
        }
    }

    //combine
    public bool checkDeathTransit(){
        if(this.enemy_AI.current_state_name!= death_state_name && this.enemy_AI.shared_parameter.health <= 0){
            this.enemy_AI.TransitionState(death_state_name);
        }
        return this.enemy_AI.shared_parameter.health <= 0;
    }
    public bool checkDeath(){
        return this.enemy_AI.shared_parameter.health <= 0;
    }


    //helper
    public one_time_damage_return getDamageInfo(Collider2D col){
        return  col.gameObject.GetComponent<player_attack>().get_bullet_info();
    }

    /// <summary>
    /// Stores the bullet with the current time and its cooldown, then bumps the hit counter.
    /// </summary>
    public void addinHitRecord(one_time_damage_return damage_info){
        recorder.addNewBullet(damage_info.bullet_name,Time.time,damage_info.cooldown);
        addInCounter();
    }


    /// <summary>
    /// With health above zero, weak-spot mode enters hit_break_name once the weak spot is broken,
    /// and normal mode enters hit_state_name only when the count strictly exceeds the threshold,
    /// e.g. a threshold of 3 needs a fourth hit in the window. With health at or below zero it
    /// enters death unless already there.
    /// </summary>
    public override void checkTransition(){
        if(this.enemy_AI.shared_parameter.health >0){
            if(only_weak_spot){
                if(weak_spot_script.check_break()){
                    this.enemy_AI.TransitionState(hit_break_name);
                    return;
                }
            }
            else{
                if(bulletRecorder.getBulletHitCount()> hit_time_to_enter_hit_state){
                this.enemy_AI.TransitionState(hit_state_name);
                return ;
                }
            }

        }
        else{
            if(this.enemy_AI.current_state_name!= death_state_name){
                this.enemy_AI.TransitionState(death_state_name);
            }
        }
    }



}
