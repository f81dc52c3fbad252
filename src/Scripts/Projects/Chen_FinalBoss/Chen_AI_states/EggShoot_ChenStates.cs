/*
 * Boss state that holds Chen still, faces the player, plays animation_name and ignores player
 * bullets. An external caller uses execute (through command) to mark the shot done and launch one
 * pooled egg toward each destination. The state moves to next_state as soon as the manager reports
 * Chen on the ground.
 */
using System.Collections.Generic;
using UnityEngine;
using Chen;

public class EggShoot_ChenStates : MonoBehaviour , Chen_states, enemy_states, MountableEnemyStates, command
{
    public Chen_AI manager;
    Chen_Parameter parameter;
    Chen_static_Parameter static_parameter;
    public string next_state;
    public string animation_name;
    public int priority = 31;

    
    public List<Transform> shoot_destinations;

    public bullet_pool_base pool_script;


    /// <summary>
    /// False until execute runs; while false, Chen is held in place every frame.
    /// </summary>
    bool shooted;

    void Start()
    {
        parameter = manager.parameter;
        static_parameter = manager.static_parameter;
    }

    public void initialize(EnemyAI enemyAI){
        
    }
    
    public string getName() {
        return name;
    }

    public int GetPriority() {
        return priority;
    }

    public void OnEnter()
    {
        manager.ignore_play_bullet();
        manager.rig.velocity = Vector2.zero;
        static_parameter.animator.Play(animation_name);
        manager.FlipTo(alice_reference.instance.transform.position);
        shooted = false;
    }

    public void OnUpdate() {
        // Velocity is zeroed each frame only before the shot; afterwards physics moves Chen
        // freely, for example back toward the ground.
        if(!shooted) {
            manager.rig.velocity = Vector2.zero;
        }
        
        // The ground check runs every frame whether or not the shot has happened.
        if(manager.on_ground()) {
            manager.TransitionState(next_state);
        }
    }

    public void OnFixedUpdate() {

    }

    public void OnExit() {
        manager.reset_ignore_play_bullet();
    }
    
    public void complete_shoot(){
        shooted = true;
    }

    public void execute(){
        complete_shoot();
        shoot();
    }
    public void shoot() {
        // One egg is taken from the pool per destination; each is activated before its flight
        // starts.
        foreach(Transform dest in shoot_destinations){
            GameObject new_egg = pool_script.pop_inactive();
            new_egg.SetActive(true);
            new_egg.GetComponent<EggMain_Chen>().start_shooting(dest);
        }
    }
}
