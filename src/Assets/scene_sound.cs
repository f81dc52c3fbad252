/*
 * At Start, builds a lookup from each child's GameObject name to its sound component, so music can
 * be played or stopped by name. Dictionary.Add throws if two children share a name, and looking up
 * an unknown name throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class scene_sound : MonoBehaviour
{
    public sound_parameter string2music;

    void Start()
    {
        string2music = new sound_parameter();

        foreach (var i in GetComponentsInChildren<sound>())
        {
            string2music.dict.Add(i.gameObject.name, i);
        }
    }

    public void play_music(string music_name)
    {
        string2music.dict[music_name].Play_music();
    }

    public void stop_music(string music_name)
    {
        string2music.dict[music_name].gameObject.GetComponent<AudioSource>().Stop();
    }

    
    public class sound_parameter
    {
        public Dictionary<string, sound> dict = new Dictionary<string, sound>();
    }



}
