/*
 * Ignores play calls until cooldown has passed. With cooldown 0.5 and a play at 3.0, a call at 3.2
 * is skipped and one at 3.5 plays.
 */
using UnityEngine;

public class sound_with_cooldown : sound, command
{
    private float next_sound_time;
    public float cooldown;
    AudioSource aud;
    private void Awake() {
        next_sound_time = Time.time;
        aud = GetComponent<AudioSource>();
    }

    public override void Play_music() {
        if (Time.time >= next_sound_time) {
            aud.Play();
            next_sound_time = Time.time + cooldown;
        }
    }

    public override void Stop_music() {
        aud.Stop();
    }

    public void execute(){
        Play_music();
    }

}
