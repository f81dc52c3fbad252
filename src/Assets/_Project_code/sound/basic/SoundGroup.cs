/*
 * Plays one child sound at a time, chosen at random and weighted by sound_play_preference. While
 * it is playing and looping, it picks another each time a child reports it has finished. With
 * auto_initialization, initialize refills both lists from the children carrying a sound, each with
 * weight 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class SoundGroup : sound
{
    public bool auto_initialization;
    private bool initialized;
    public List<sound> sound_ls;
    public List<float> sound_play_preference;
    private bool music_playing;
    private int idx_playing;
    public bool looping;
    // Start is called before the first frame update
    void Start()
    {
        initialize();
    }


    public override void Play_music() {
        music_playing = true;
        int idx = getRandomIdx();
        sound_ls[idx].Play_music();
        idx_playing = idx;
    }

    public void childFinPlaying() {
        if (music_playing && looping) {
            Play_music();
        }
    }
    public override void Stop_music() {
        music_playing = false;
        sound_ls[idx_playing].Stop_music();
    }

    void initialize() {
        if (! initialized && auto_initialization) {
            sound_ls.Clear();
            sound_play_preference.Clear();
            foreach (Transform child in transform) {
                if (child.GetComponent<sound>() != null) {
                    sound_ls.Add(child.GetComponent<sound>());
                    sound_play_preference.Add(1);
                }
            }
        }
    }
    public int getRandomIdx() {
        float total = sound_play_preference.Sum();
        // Subtracts each weight in turn from a point in [0,total]. With weights 1,1,2 and a point
        // of 2.5, the values are 1.5, 0.5, then -1.5, so it returns 2. A point equal to total
        // never drops below zero and yields 0.
        float random_point = Random.Range(0, total);
        int output = 0;

        foreach (float val in sound_play_preference) {
            random_point -= val;
            if (random_point < 0) {
                return output;
            }
            output ++;
        }
        return 0;
    }
}
