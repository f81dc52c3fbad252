using UnityEngine;

namespace alice{
    public class idle_and_walk : alice_states
    {
        /*
        make alice walk.

        alice will walk in player's input direction with a high control speed.
        */

        //basic functional dependency
        //get references when creating the object
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        //key state variable
        float horizontal_value;

        public idle_and_walk(FSM in_manager)
        {
            //store references
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority(){
            return 0;
        }
        /// <summary>
        /// Entering does nothing. Animation and force are chosen each frame.
        /// </summary>
        public void OnEnter()
        {
        }

        //during update, we detected keyboard input
        //we perform the logic that alice towards to direction that indicated by keyboard input
        public void OnUpdate()
        {
            Rigidbody2D rig = static_parameter.rig;

            //call jump if W is pressed
            if (Input.GetKeyDown(KeyCode.W))
            {
                // The impulse is applied before the transition. jump_1.OnEnter then overwrites
                // only the x velocity.
                static_parameter.rig.AddForce(Vector2.up * parameter.jump_height, ForceMode2D.Impulse);
                manager.TransitionState(StateType.jump_1);
            }
            //swtich animation, and detect horizontal input to get player walking
            else
            {
                // Held keys override the smoothed axis. With no key held, the axis value is kept.
                horizontal_value = Input.GetAxis("Horizontal");
                // Speed is read before this step's force is added, and is used only to pick run or
                // idle at 0.05.
                float velocity = rig.velocity.x;

                //if both A and D is pressed: don't move. Otherwise move in the pressed direction.
                if(Input.GetKey(KeyCode.A)){
                    if(Input.GetKey(KeyCode.D)){
                        horizontal_value = 0;
                    }else{
                        horizontal_value = -1;
                    }
                }else if(Input.GetKey(KeyCode.D)){
                    horizontal_value = 1;
                }
                
                manager.avoid_friction_when_hit_ground();

                //animation
                if(Mathf.Abs(velocity)>0.05f)
                {
                    static_parameter.animator.Play("Base Layer.run");
                }
                else
                {
                    static_parameter.animator.Play("Base Layer.idol");
                }
            }
        }

        //during fix update
        //we apply a force in the input direction
        //and clamp the horizontal speed to the walk speed
        public void OnFixedUpdate()
        {
            Rigidbody2D rig = static_parameter.rig;
            
            // Force is 60 per fixed step. The speed is then clamped to plus or minus walk_speed.
            rig.AddForce(new Vector2(horizontal_value*60, 0));
            if(rig.velocity.x > parameter.walk_speed)
            {
                Vector3 temp = rig.velocity;
    	        temp.x = parameter.walk_speed;
    	        rig.velocity = temp;
            }
            
            if(rig.velocity.x < -1*parameter.walk_speed)
            {
                Vector3 temp = rig.velocity;
    	        temp.x = -1 * parameter.walk_speed;
    	        rig.velocity = temp;
            }
        }
        public void OnExit()
        {
        }
    }
}
