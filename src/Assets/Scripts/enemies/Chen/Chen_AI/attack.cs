/*
 * Runs the basic attack: on entry it stops the rigidbody, plays the attack animation and clears
 * the jump flag and timer. OnUpdate waits for the public jumped flag, which this class never sets
 * to true, then hands control to follow_attack once Chen is grounded again.
 */
using UnityEngine;

namespace Chen{
    public class attack:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        public bool jumped;
        float timer;
        public attack(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["attack"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_attack");
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            jumped=false;
            timer=0;
        }

        public void OnUpdate(){
            if(jumped){
                timer+=Time.deltaTime;
                // The 0.1 s floor keeps the grounded check from passing on the frames right after
                // the jump, while the body may still be touching the ground.
                if(timer>=0.1f&&manager.on_ground()){
                manager.TransitionState("follow_attack");
                return;
                }
            }

             
        }
        public void OnFixedUpdate(){

        }

        
        public void OnExit(){
           
        }

       
    }
}
