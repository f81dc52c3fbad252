/*
 * Singleton that switches between named background children. Start maps each child's name to its
 * fade component and fills a fixed scene-to-background table. Choosing a background opens the
 * matching child and closes every other one.
 */
using System.Collections.Generic;
using UnityEngine;

public class rolling_background_Manager : MonoBehaviour
{

    Dictionary<string, rolling_background_fades> rolling_back_dict = new Dictionary<string, rolling_background_fades>();
    Dictionary<string, string> scene_name_to_back_ground = new Dictionary<string, string>();
    public static rolling_background_Manager instance;

    void Awake() 
    {
        // A second instance destroys its own GameObject, leaving the first as the only manager.
        if(instance == null) {
            instance = this; 
        }
        else if(instance != this) {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        foreach(Transform child in transform) {
            // Child names become keys, so two children with the same name make Add throw.
            rolling_back_dict.Add(child.gameObject.name, child.gameObject.GetComponent<rolling_background_fades>());
        }
        scene_name_to_back_ground.Add("Level1-0", "forest");
        scene_name_to_back_ground.Add("Level1-1", "forest");
        scene_name_to_back_ground.Add("Level1-2", "forest");
        scene_name_to_back_ground.Add("Level2-0", "forest");
        scene_name_to_back_ground.Add("Level2-1", "mountains");
    }

    public void change_according_to_scene_name(string name) {
        // A scene missing from the table leaves the current background unchanged.
        if(scene_name_to_back_ground.ContainsKey(name)) {
            string back_ground_name = scene_name_to_back_ground[name];
            choose_back_ground(back_ground_name);
        }
        
    }

    public void choose_back_ground(string name) {

        // A name with no matching child closes every background.
        foreach(KeyValuePair<string,rolling_background_fades> back_item in rolling_back_dict) {
            if (back_item.Key == name) {
                back_item.Value.open_UI();
            }
            else {
                back_item.Value.close_UI();
            }
        }
    }

}
