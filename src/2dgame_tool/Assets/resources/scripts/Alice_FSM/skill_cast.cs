/*
 * Skill state that, on entry, stops the player, removes gravity, plays alice_skill_cast and calls
 * use_skill. It sets no exit condition of its own, and on exit it sets the gravity scale to 1.
 */
using UnityEngine;

namespace alice 
{
    public class skill_cast : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;


        public skill_cast(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 21;
        }

        public void OnEnter()
        {
            manager.rig.velocity = Vector2.zero;
            manager.rig.gravityScale = 0;
            static_parameter.animator.Play("alice_skill_cast");
            static_parameter.skill_cast_script.use_skill();
        }

        public void OnUpdate()
        {

        }

        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            manager.rig.gravityScale = 1;
        }
    }
}
