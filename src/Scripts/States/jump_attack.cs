/*
 * Air attack that reuses jump_1's movement. It lists alice_states again, so the FSM calls the new
 * GetPriority, OnEnter and OnUpdate here. OnFixedUpdate and OnExit still come from jump_1 and use
 * the horizontal_value and vertical_input that this OnUpdate writes.
 */
using UnityEngine;

namespace alice{
    /*
    alices launch attack while jumping
    since its the same as jump_1, it sublcass the jump_1 class, but attack while jumping.
    */
    
    public class jump_attack : jump_1, alice_states
    {
        /// <summary>
        /// Kept separately because jump_1's manager field is private; they refer to the same FSM
        /// data as the base fields.
        /// </summary>
        FSM manager2;
        Parameter parameter2;
        Static_Parameter static_parameter2;
        
        public jump_attack(FSM in_manager):base(in_manager)
        {
            manager2 = in_manager;
            parameter2 = in_manager.parameter;
            static_parameter2 = in_manager.static_parameter;
        }
        /// <summary>
        /// Priority 20 makes the FSM reject the idle_and_walk and jump_1 requests (priority 0) from
        /// check_for_transistion, so this state ends only through the strong transition on landing.
        /// </summary>
        public new int GetPriority(){
            return 20;
        }
        public new void OnEnter()
        {
            static_parameter2.animator.Play("Base Layer.jump_attack");
            float velocity = Input.GetAxis("Horizontal");
            Vector2 temp = static_parameter2.rig.velocity;
            temp.x = velocity*parameter2.walk_speed;
            static_parameter2.rig.velocity = temp;

            //fire the jump attack launcher
            static_parameter2.jump_attack_launcher.shoot();

        }
        
        public new void OnUpdate()
        {
            // check_for_transistion refreshes parameter.ground just before this runs each frame.
            if(parameter2.ground)
            {
                manager2.TransitionState_strong(StateType.intermediate);
            }
            horizontal_value = 0;
            if (Input.GetKey(KeyCode.A))
            {
                horizontal_value = -1;
            }
            if (Input.GetKey(KeyCode.D))
            {
                horizontal_value = 1;
            }
            
            

            if(static_parameter2.rig.velocity.y > 0)
            {
                if (!Input.GetKey(KeyCode.W))
                {
                    vertical_input = -1;
                }
                else
                {
                    vertical_input = 0;
                }
            }
            else
            {
                vertical_input = -2;
            }
            
        }
    }
}
