/*
 * Entry stops movement, plays the death animation, has the manager ignore player bullets, records
 * a fight_chen event with value 1, writes a fixed value into health and asks command_caller to run
 * Chen_death_commands by name.
 */
using UnityEngine;
namespace Chen{
    public class death:enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        public death(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["death"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_death");
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            manager.ignore_play_bullet();
            event_recorder.addEvent("fight_chen",1);
            parameter.health=120f;
            static_parameter.command_caller.callByName("Chen_death_commands");
        }

        /// <summary>
        /// No transition is requested here, and OnExit does not undo the bullet ignore set on
        /// entry.
        /// </summary>
        public void OnUpdate(){
            
            
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            
        }

       
    }
}
