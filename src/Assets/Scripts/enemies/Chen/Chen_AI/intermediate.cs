/*
 * Pass-through state typed against the base enemy_AI rather than Chen_AI: entering it only asks
 * the manager to run check_for_transistion, and it has no timer or exit logic of its own.
 */
using UnityEngine;

namespace Chen{
public class intermediate:enemy_states
{
    enemy_AI manager;
     public intermediate(enemy_AI in_manager)
        {
            manager=in_manager;
        }
        public int GetPriority(){
            return manager.priority_list["intermediate"];
        }

        public void OnEnter(){
            manager.check_for_transistion();
           
        }

        public void OnUpdate(){
           
             
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            
        }
}
}
