/*
 * Starts the boss and activates its room, whether it is called as a talk event or through
 * interact.
 */
using UnityEngine;

public class talk_event_start_boss : interactable, talk_event
{
	public enemy_AI boss_script;
	public GameObject boss_room;

    public void call_event(string param) {
		boss_script.startBoss();
		boss_room.SetActive(true);
    }

	public override void interact(GameObject alice_ref){
        call_event("");
    }
}
