/*
 * Plays its AudioSource from start_por seconds into the clip, and as a command, execute plays it.
 */
using UnityEngine;

public class sound_simple : sound, command
{
    AudioSource aud;
    public float start_por;
    void Start()
    {
        aud = GetComponent<AudioSource>();
    }
    public override void Play_music() {
        Debug.LogFormat("playing sound {0} at {1}", gameObject.name, Time.time);
        aud.time = start_por;
        aud.Play();
    }
    public override void Stop_music() {
        aud.Stop();
    }
    public void execute(){
        Play_music();
    }
}
