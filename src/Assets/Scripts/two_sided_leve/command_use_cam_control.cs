/*
 * Toggles the camera_control_external on this object in and out of the camera's simple_follow at
 * the given priority. The first execute registers it, the next removes it, and so on. call_event
 * runs the same toggle and ignores its argument.
 */
using UnityEngine;

public class command_use_cam_control : MonoBehaviour,command,talk_event{ 
    camera_control_external controller;
    public int priority;

    public bool activated = false;

	void Start(){
        controller = GetComponent<camera_control_external>();
    }

    public void execute(){
        if (!activated){
            camera_reference.instance.GetComponent<simple_follow>().add_new_external_controller(
                priority, controller);
            activated = true;
        } else{
            camera_reference.instance.GetComponent<simple_follow>().remove_external_controller(controller);
            activated = false;
        }
    }

    public void call_event(string action){
        execute();
    }

}
