using System.Collections;
using UnityEngine;

//hit pause of the scene: the world stops for some frames when a heavy hit lands
public class attack_scene : MonoBehaviour
{
    public static attack_scene instance;
    void Awake()
    {
        instance = this;
    }

    public void HitPause(int frames)
    {
        StopAllCoroutines();        // a pause still running gives way, so it cannot end this one early
        StartCoroutine(pause_for_frames(frames));
    }

    IEnumerator pause_for_frames(int frames)
    {
        // Frames still pass at timeScale 0, so the loop ends. Zero frames ends the pause in the
        // same call.
        Time.timeScale = 0;
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        // Always back to 1, whatever scale was set before the pause.
        Time.timeScale = 1;
    }
}
