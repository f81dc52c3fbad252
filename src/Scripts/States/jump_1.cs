using UnityEngine;

namespace alice
{
    //the first jump
    public class jump_1 : alice_states
    {
        FSM manager;
        protected Parameter parameter;
        protected Static_Parameter static_parameter;
        
        protected float horizontal_value;

        /*
        vertical_input is used to control alice's jump height
        vertical_input = -1 (abort upward)
        vertical_input = -2 (down ward)
        vertical_input = 0 (no input)

        this control logic is achieved by adding extra downward force to alice
        */
        protected int vertical_input;
        public jump_1(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            vertical_input = 0;
        }

        /// <summary>
        /// Rebinds the same references the constructor sets, for reuse with another FSM.
        /// </summary>
        public void initialize(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            vertical_input = 0;
        }
        
        //priority for transition. A state cannot be interrupted by a state of lower priority.
        public int GetPriority(){
            // Priority 0, so any normal transition may replace this state.
            return 0;
        }

        //set horizontal speed from the input when entering
        public void OnEnter()
        {
            // GetAxis is smoothed, so the entry speed can be a fraction of walk_speed.
            float velocity = Input.GetAxis("Horizontal");
            Vector2 temp = static_parameter.rig.velocity;
            temp.x = velocity*parameter.walk_speed;
            static_parameter.rig.velocity = temp;

        }
        
        //explicilty detect player's input in both vertical and horiontal direction
        public void OnUpdate()
        {
            horizontal_value = 0;
            if (Input.GetKey(KeyCode.A))
            {
                horizontal_value = -1;
            }
            if (Input.GetKey(KeyCode.D))
            {
                // If both A and D are held, D wins.
                horizontal_value = 1;
            }
            
            //play animation and vertical input
            if(static_parameter.rig.velocity.y > 0)
            {
                static_parameter.animator.Play("Base Layer.jump");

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
                static_parameter.animator.Play("Base Layer.fall");
                vertical_input = -2;
            }
        }
        public void OnFixedUpdate()
        {  
            //horizontal move
            static_parameter.rig.AddForce(new Vector2(horizontal_value*60, 0));
            // Force is 60 per fixed step. The speed is then clamped to plus or minus walk_speed,
            // leaving y untouched.
            if(static_parameter.rig.velocity.x > parameter.walk_speed)
            {
                Vector3 temp = static_parameter.rig.velocity;
    	        temp.x = parameter.walk_speed;
    	        static_parameter.rig.velocity = temp;
            }
            
            if(static_parameter.rig.velocity.x < -1*parameter.walk_speed)
            {
                Vector3 temp = static_parameter.rig.velocity;
    	        temp.x = -1 * parameter.walk_speed;
    	        static_parameter.rig.velocity = temp;
            }    

            //vertical ops
            if(vertical_input == -1 && static_parameter.rig.velocity.y>0)
            {
                
                //upward >add> downward
                static_parameter.rig.AddForce(Vector2.down * parameter.jump_add_g);
            }
            // Extra fall force is added only while descending.
            if (vertical_input == -2)
            {
                //downward< add <upwward
                if(static_parameter.rig.velocity.y < 0)
                {
                    
                    static_parameter.rig.AddForce(Vector2.down * parameter.fall_add_g);
                
                }
            }  
        }

        //reset vertical input
        public void OnExit()
        {
            // This prevents a stale -1 or -2 from adding force on a later entry if OnFixedUpdate
            // runs before the first OnUpdate.
            vertical_input = 0;
        }
    }
}
