/*
 * Waiting state: entry stops movement, plays the idle animation and has the manager ignore player
 * bullets until exit restores them. Once more than idle_time seconds pass, it requests a strong
 * transition to idle again rather than to any attack state.
 */
using UnityEngine;
namespace Chen{
    public class idle:enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;

        float timer;
        public idle(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
            timer=0;
        }
        public int GetPriority(){
            return manager.priority_list["idle"];
        }

        public void OnEnter(){
            timer=0;
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            static_parameter.animator.Play("Base Layer.Chen_idle");
            // Paired with reset_ignore_play_bullet in OnExit, so bullets count again only when the
            // state is left through OnExit.
            manager.ignore_play_bullet();
        }

        public void OnUpdate(){
            timer+=Time.deltaTime;
            // Strictly greater, so a timer exactly equal to idle_time does not yet trigger.
            if(timer>parameter.idle_time){
                manager.TransitionState_strong("idle");
                return;
            }
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            manager.reset_ignore_play_bullet();
        }

       
    }
}
