/*
 * A scene track that shows its info in the shared music UI for persist_time and plays its clip
 * when started. After the clip's length in unscaled time, if its parent is a SoundGroup, it stops
 * and reports back so the group can pick the next track. Stop_music also cancels that pending
 * report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneSound : sound
{
    AudioSource aud;
    AudioClip aud_clip;
    private void Awake() {
        aud = GetComponent<AudioSource>();
        aud_clip = aud.clip;
    }
    public override void Play_music() {
        common_sound_reference.instance.changeToSceneInfo(gameObject);
        common_sound_reference.instance.music_UI.showForSeconds(common_sound_reference.instance.persist_time);
        aud.Play();
        StartCoroutine(waitForSongEnd());
    }

    public override void Stop_music() {
        aud.Stop();
        StopAllCoroutines();
    }
    IEnumerator waitForSongEnd() {
        yield return new WaitForSecondsRealtime(aud_clip.length);
        if (transform.parent.GetComponent<SoundGroup>() != null) {
            Stop_music();
            transform.parent.GetComponent<SoundGroup>().childFinPlaying();
        }
        
    }
}
