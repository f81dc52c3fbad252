/*
 * Crouch state that the FSM enters while alice is on ground and S is held. It leaves on its own
 * only by jumping; otherwise the FSM moves it to idle_and_walk when S is released, or to jump_1
 * when ground is lost.
 */
using UnityEngine;

/*
squad keeps alice still on the ground while crouching.
Pressing W still makes alice jump.
*/

namespace alice{
    public class squad : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        float horizontal_value;
        public squad(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority(){
            return 0;
        }
        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.squad");
        }
        public void OnUpdate()
        {
            Rigidbody2D rig = static_parameter.rig;
            if (Input.GetKeyDown(KeyCode.W))
            {
                static_parameter.rig.AddForce(Vector2.up * parameter.jump_height, ForceMode2D.Impulse);
                // Plain TransitionState succeeds because the priority check is strict and both
                // states have priority 0. The impulse is added first, so jump_1 starts already
                // rising.
                manager.TransitionState(StateType.jump_1);
                
            }
            else
            {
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
                
                // Zeroing velocity every frame holds alice in place, overriding the friction reset
                // just above and any A/D input.
                manager.rig.velocity = Vector2.zero;
            }
        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit()
        {
            
        }
    }
}
