/*
 * A mountable state for the cat form that ignores player bullets for its whole duration. While
 * airborne it plays the rise or fall animation based on vertical velocity. On first ground contact
 * it stops and computes run_time as the distance to target_pos divided by cat_vel. It then runs
 * horizontally toward target_pos, and forces next_state once run_time passes or the player is
 * farther than dis_to_start_long_range_attack.
 */
using UnityEngine;

namespace Chen
{
    public class CatRun_ChenStates : MonoBehaviour, Chen_states, MountableEnemyStates
    {
        public Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;

        public string next_state;

        public int priority = 45;

        private bool reached_ground;

        float timer;
        float run_time;


        public void initialize(EnemyAI enemyAI)
        {

        }

        // Start is called before the first frame update
        void Start()
        {
            parameter = manager.parameter;
            static_parameter = manager.static_parameter;
        }

        public string getName()
        {
            return this.gameObject.name;
        }
        public int GetPriority()
        {
            return priority;
        }

        public void OnEnter()
        {
            manager.ignore_play_bullet();
            reached_ground = false;
            timer = 0;
        }
        public void OnUpdate()
        {
            if (manager.on_ground() == false)
            {
                if (manager.rig.velocity.y > 0)
                {
                    static_parameter.animator.Play("Base Layer.Cat_rise");
                }
                else
                {
                    static_parameter.animator.Play("Base Layer.Cat_fall");
                }
            }
            else
            {
                if (reached_ground == false)
                {
                    reached_ground = true;
                    manager.rig.velocity = Vector2.zero;
                    // Example: a target 6 units away at a cat_vel of 3 gives a 2 s run.
                    run_time = manager.distance_to_target2D(static_parameter.target_pos) / parameter.cat_vel;

                }



                timer += Time.deltaTime;
                if (timer >= run_time)
                {
                    manager.TransitionState_strong(next_state);
                    return;
                }

                if (manager.distance_to_target2D(alice_reference.instance.transform.position) > parameter.dis_to_start_long_range_attack)
                {
                    manager.TransitionState_strong(next_state);
                    return;
                }

                // Facing follows last frame's velocity from MoveTowards_horizontal. On the first
                // grounded frame the velocity was just zeroed, so an x of 0 counts as not facing
                // right.
                bool face_right = manager.rig.velocity.x > 0 ? true : false;
                manager.FlipDir(!face_right);
                static_parameter.animator.Play("Base Layer.Cat_run");
                manager.MoveTowards_horizontal(static_parameter.target_pos, parameter.cat_vel);
            }
        }
        public void OnFixedUpdate()
        {

        }

        public void OnExit()
        {
            manager.reset_ignore_play_bullet();
        }
    }


}
