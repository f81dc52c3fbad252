/*
 * Maps names to the sound components found under the children of each mounting point at Start.
 * Dictionary.Add throws on a repeated child name, and play_sound or stop_sound throw on an unknown
 * name, so callers check exists first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundContainer : MonoBehaviour
{
    public List<Transform> sound_mounting_points = new List<Transform>();
    private Dictionary<string, sound> sound_dict = new Dictionary<string, sound>();
    private void Start() {
        foreach (Transform mounting_point in sound_mounting_points) {
            foreach (Transform goal_sound in mounting_point){
                sound goal_sound_component = goal_sound.GetComponent<sound>();
                if (goal_sound_component != null) {
                    sound_dict.Add(goal_sound.name, goal_sound_component);
                }
            }
        }
    }
    public bool exists(string name) {
        return sound_dict.ContainsKey(name);
    }
    public void play_sound(string name) {
        sound_dict[name].Play_music();
    }
    public void stop_sound(string name) {
        sound_dict[name].Stop_music();
    }
}
