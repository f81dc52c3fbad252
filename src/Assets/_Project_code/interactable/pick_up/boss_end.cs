/*
 * Ends the boss fight by swapping the boss music for the forest theme and hiding the arena room
 * and the health bar.
 */
using UnityEngine;

public class boss_end : MonoBehaviour
{
    public scene_sound Chen_s_music_player;
    public GameObject room;
    public GameObject Chen;
    public GameObject health_bar;
    public void end() {
        common_sound_reference.instance.play_music("forest_BGM");
        Chen_s_music_player.stop_music("boss_BGM");
        room.SetActive(false);
        health_bar.SetActive(false);
    }
}
