/*
 * Boss state that plays the roll animation and stops Chen reacting to player bullets through the
 * manager. It launches Chen with vel_turn_to_human, mirrored horizontally according to which of
 * two marks is nearer. Once vertical velocity turns negative, after the apex, it hands over to
 * next_state. OnExit restores bullet reactions.
 */
using UnityEngine;
using Chen;

public class CatJump_ChenState : MonoBehaviour , Chen_states, enemy_states, MountableEnemyStates
{
    public Chen_AI manager;
    Chen_Parameter parameter;
    Chen_static_Parameter static_parameter;
    public string next_state;
    public string animation_name;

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

        public int priority = 45;
    public int GetPriority() {
        return priority;
    }

    public void OnEnter()
    {
        manager.ignore_play_bullet();

        static_parameter.animator.Play("Base Layer.Chen_roll_and_shoot");
        // The unmirrored launch velocity is used when mark1 is farther than mark2; otherwise its x
        // is negated.
        if(!decide_jump_dir()){
                manager.rig.velocity = static_parameter.vel_turn_to_human;
            }
            else {
                Vector2 velocity = static_parameter.vel_turn_to_human;
                velocity.x *= -1f;
                manager.rig.velocity = velocity;
            }
    }

    public void OnUpdate() {
        // Negative y velocity means the jump has passed its peak, so the state ends at the top of
        // the arc.
        if(manager.rig.velocity.y < 0) {
            manager.TransitionState(next_state);
        }
    }

    public void OnFixedUpdate() {

    }

    public void OnExit() {
        manager.reset_ignore_play_bullet();
    }
    /// <summary>
    /// Returns true when mark1 is at least as close as mark2, so a tie also takes the mirrored
    /// launch.
    /// </summary>
    bool decide_jump_dir() {
        float left_score = manager.compute_dis_2D(manager.transform.position, static_parameter.mark1.position);
        float right_score = manager.compute_dis_2D(manager.transform.position, static_parameter.mark2.position);
        if(left_score > right_score){
            return false;
        }
        return true;
    }
}
