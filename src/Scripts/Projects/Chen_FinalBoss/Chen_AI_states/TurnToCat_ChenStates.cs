/*
 * Boss state that plays the turn-to-cat animation and picks a target: the center transform, or the
 * manager's own choice. Chen faces that target and is launched with vel_turn_to_cat, with x
 * negated when facing left. Once vertical velocity is no longer positive and more than 0.1 s has
 * passed, it forces a transition to next_state. OnExit restores bullet reactions.
 */
using UnityEngine;
using Chen;

public class TurnToCat_ChenStates : MonoBehaviour , Chen_states, enemy_states, MountableEnemyStates
{
    public Chen_AI manager;
    Chen_Parameter parameter;
    Chen_static_Parameter static_parameter;
    float timer;

    public string next_state;
    public bool run_to_center;
    public Transform center;

    public void initialize(EnemyAI enemyAI){
        
    }

    void Start()
    {
        parameter = manager.parameter;
        static_parameter = manager.static_parameter;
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
        
        static_parameter.animator.Play("Base Layer.Chen_turn_to_a_cat");
        
        timer = 0;
        getNewTargetPos();
        // Facing is set before is_face_right is read, so the launch goes toward the chosen target.
        manager.FlipTo(static_parameter.target_pos);

        Vector2 velocity = static_parameter.vel_turn_to_cat;
        if (manager.is_face_right()) {
            manager.rig.velocity = velocity;
        }
        else {
            velocity.x *= -1f;
            manager.rig.velocity = velocity;
        }
        
    }

    public void OnUpdate() {
        timer += Time.deltaTime;
        // The 0.1 s floor keeps the state from ending in its first frames even if vertical
        // velocity is not yet positive.
        if(manager.rig.velocity.y <= 0 && timer > 0.1f) {
            manager.TransitionState_strong(next_state);
        }
    }

    public void OnFixedUpdate() {

    }

    public void OnExit() {
        manager.reset_ignore_play_bullet();
    }

    public void getNewTargetPos() {
        if (run_to_center) {
            manager.set_target_pos(center.position);
        }
        else {
            manager.set_target_pos();
        }
    }
    /// <summary>
    /// Picks whichever mark is farther from the player, with ties going to mark1, and writes it to
    /// the shared target_pos.
    /// </summary>
    public void get_target_pos() {
        if (
            manager.compute_dis_2D(alice_reference.instance.transform.position, static_parameter.mark1.position) >= 
            manager.compute_dis_2D(alice_reference.instance.transform.position, static_parameter.mark2.position)
            ) 
        {
            static_parameter.target_pos = static_parameter.mark1.position;
        }
        else {
            static_parameter.target_pos = static_parameter.mark2.position;
        }
    }
}
