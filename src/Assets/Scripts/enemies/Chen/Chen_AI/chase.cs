/*
 * Runs toward the player: entry plays the run animation, stops and faces alice_reference.instance.
 * Each frame, while grounded, it moves horizontally at chase_speed, faces the player again and
 * hands over to attack as soon as manager.in_range is set.
 */
using UnityEngine;

namespace Chen{
    public class chase:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        float timer;
        public chase(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["chase"];
        }

        public void OnEnter(){
            //play the run animation
            static_parameter.animator.Play("Base Layer.Chen_run");

            manager.rig.velocity=new Vector2(0.0f,0.0f);

            // filp the sprite to face the player.
            manager.FlipTo(alice_reference.instance.transform.position);
           
        }
        public void OnUpdate(){
            // Airborne frames do nothing, so there is no horizontal steering or range check until
            // Chen lands.
            if(manager.on_ground()){
                manager.MoveTowards_horizontal(alice_reference.instance,parameter.chase_speed);
                manager.FlipTo(alice_reference.instance.transform.position);
                if(manager.in_range){
                    manager.TransitionState("attack");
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
