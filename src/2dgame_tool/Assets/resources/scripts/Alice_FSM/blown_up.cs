/*
 * Player state that plays the jump animation and, for parameter.blow_up_time seconds, holds
 * gravity at initial_gravity times float_portion. Landing at any point hands control to
 * idle_and_walk. Once the time runs out while still airborne, it hands off to jump_1. OnExit puts
 * the gravity scale back to initial_gravity.
 */
using UnityEngine;

namespace alice
{
    public class blown_up : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        float timer;

        public blown_up(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 10;
        }

        public void OnEnter()
        {
            manager.static_parameter.animator.Play("Base Layer.jump");
            timer = 0;
        }

        public void OnUpdate()
        {
            // Both branches check ground first, so landing always wins over the timer. For
            // example, initial_gravity 2 and float_portion 0.25 give a gravity scale of 0.5 during
            // the float.
            if(timer <= parameter.blow_up_time)
            {
                if (manager.ground())
                {
                    manager.TransitionState_strong(StateType.idle_and_walk);
                    return;
                }
                timer += Time.deltaTime;
                manager.rig.gravityScale = parameter.initial_gravity * parameter.float_portion;
            }else
            {
                if (manager.ground())
                {
                    manager.TransitionState_strong(StateType.idle_and_walk);
                    return;
                }
  
                manager.TransitionState_strong(StateType.jump_1);
           }

        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
            manager.rig.gravityScale = parameter.initial_gravity;
        }
    }
}
