/*
 * Sets Unity's global Time.timeScale to new_time_scale, which affects every scaled-time update.
 */
using UnityEngine;

public class command_change_timescale : MonoBehaviour, command
{
    public float new_time_scale;

    public void execute(){
        Time.timeScale = new_time_scale;
    }
}
