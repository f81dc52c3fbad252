/*
 * Knockback state. On entry it flips the player if not already facing the side the hit came from,
 * launches them away from that side and plays the hit animation. After still_time seconds it hands
 * control to intermediate.
 */
using UnityEngine;

namespace alice 
{
    public class hit : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        float timer;

        public hit(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 30;
        }

        public void OnEnter()
        {
            timer = 0;
            if (parameter.hit_on_right)
            {
                if (!parameter.face_right)
                {
                    manager.Flip(true);
                }
                // For example, back_speed_after_hit 10 gives velocity (-10, 2), which pushes left
                // with a small upward lift.
                manager.rig.velocity = (parameter.back_speed_after_hit* new Vector2(-1, 0.2f));
            }
            else
            {
                if (parameter.face_right)
                {
                    manager.Flip(false);
                }
                manager.rig.velocity = (parameter.back_speed_after_hit * new Vector2(1, 0.2f));
            }


            static_parameter.animator.Play("Base Layer.hit");
        }

        public void OnUpdate()
        {
            if(timer <= parameter.still_time)
            {
                timer += Time.deltaTime;
            }else
            {
                manager.TransitionState_strong(StateType.intermediate);
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
        }
    }
}
