/*
 * Start of the cat form: entry plays the transformation, fills static_parameter.target_pos through
 * set_target_pos, faces it, and launches with vel_turn_to_cat, mirroring x when facing left. Once
 * the vertical velocity is no longer positive and at least 0.1 s has passed, it forces a strong
 * transition to cat_run.
 */
using UnityEngine;

namespace Chen{
    public class turn_to_cat:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        bool attacked;
        float timer;
        public turn_to_cat(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["turn_to_cat"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_turn_to_a_cat");
            Vector2 velocity=static_parameter.vel_turn_to_cat;
            
            //filp the sprite towards the target position
            manager.set_target_pos();
            
            manager.FlipTo(static_parameter.target_pos);


            // FlipTo has to run first, so that is_face_right reflects the target's side and the
            // launch heads toward it.
            if(manager.is_face_right()){
                manager.rig.velocity=velocity;
            }
            else{
                velocity.x=-1*velocity.x;
                manager.rig.velocity=velocity;
            }
            timer=0;

        }

        public void OnUpdate(){
            timer+=Time.deltaTime;
            // The 0.1 s guard skips the first frames, when the launch may not yet show as upward.
            // For example, a launch of (4, 6) stays here until y falls to 0 at the apex.
            if(manager.rig.velocity.y<=0&&timer>0.1f){
                manager.TransitionState_strong("cat_run");
            }
        }
        public void OnFixedUpdate(){

        }

        
        public void OnExit(){
           
        }

       
    }
}
