/*
 * Concrete hit handling: each new bullet lowers shared health by its damage, is recorded against
 * repeats, adds one to the bullet_recorder2 hit counter, flashes the hit effect command and plays
 * a side-facing hit animation. A state is then chosen: living enemies go to hit_state_name once
 * the counter exceeds hit_time_to_enter_hit_state, and at zero health or below they go to
 * death_state_name.
 */
using UnityEngine;

public class simpleHitManager : HitManager
{

    public float record_period_hitTimesCheck;
    protected bullet_recorder2 bulletRecorder;
    public string hit_state_name = "hit";
    public string death_state_name = "death";
    public int hit_time_to_enter_hit_state;

    public Transform hit_effect_container;
    protected command hit_effect_script;
    public playHitAnim animation_script;
    protected Vector3 hit_dir = Vector3.right;


    protected override void OnStarting()
    {
        bulletRecorder = new bullet_recorder2(record_period_hitTimesCheck);
        hit_effect_script = hit_effect_container.GetComponent<command>();

    }

    public override void wasHit(Collider2D col)
    {
        one_time_damage_return info = col.gameObject.GetComponent<player_attack>().get_bullet_info();
        // A bullet without attack_with_dir sets hit_dir to zero, which skips the side-facing hit
        // animation.
        hit_dir = col.gameObject.GetComponent<attack_with_dir>() != null? col.gameObject.GetComponent<attack_with_dir>().get_attack_dir():Vector2.zero;

        if (!recorder.checkExistence(info.bullet_name))
        {

            deductHealth(info);
            recorder.addNewBullet(info.bullet_name, Time.time, info.cooldown);
            addInCounter();


            effectAfterHit();


            checkTransition();

        }

    }

    public void addInCounter()
    {
        bulletRecorder.addNewHit();
    }

    public override void deductHealth(one_time_damage_return damage)
    {
        enemy_AI.shared_parameter.health -= damage.damage;

    }

    public override void effectAfterHit()
    {
        hit_effect_script.execute();
        if(hit_dir.x != 0)
        {

            // This passes true when the attack direction points right.
            animation_script.Play(hit_dir.x>0);
        }
        
    }

    public override void checkTransition()
    {
        if (enemy_AI.shared_parameter.health > 0)
        {
            // The test is strictly greater, so with a threshold of 2 a reported count of 3
            // triggers the hit state.
            if(bulletRecorder.getBulletHitCount()> hit_time_to_enter_hit_state)
            {

                enemy_AI.TransitionState(hit_state_name);
            }
        }
        else
        {
            // Further hits on an enemy that is already dying are skipped, so the death state is
            // not restarted.
            if(enemy_AI.current_state_name != death_state_name)
            {
                enemy_AI.TransitionState(death_state_name);

            }
            

        }
    }
    public void clearHitTimes()
    {
        bulletRecorder.Clear();
    }

    
}
