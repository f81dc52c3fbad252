/*
 * Boss state that only plays the camera-take animation on the effects layer when entered. Its
 * update and exit hooks are empty, so leaving it depends on a transition requested from outside
 * this class.
 */
using alice;
using UnityEngine;


namespace Aya{
    public class attack4_take_picture: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;

        float timer;
        public attack4_take_picture(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["attack4_take_picture"];
        }

        
        public void OnEnter(){
            static_parameter.animator.Play("effects.Aya_camera_take");


        }

        public void OnUpdate(){

        }

        public void OnFixedUpdate(){

        }

        public void OnExit(){

        }



    }
}
