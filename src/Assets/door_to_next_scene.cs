/*
 * Interactable door that enables the camera's second child and asks its scene_load to change to
 * next_scene_name with transist_name.
 */
using UnityEngine;

//for buildings like door, change scene. 
public class door_to_next_scene : interactable
{

    public string next_scene_name;
    public string transist_name;

    public override void interact(GameObject alice_ref)
    {
        camera_reference.instance.transform.GetChild(1).gameObject.SetActive(true);
        camera_reference.instance.transform.GetChild(1).gameObject.GetComponent<scene_load>().changeScene(next_scene_name, transist_name);
    }

}
