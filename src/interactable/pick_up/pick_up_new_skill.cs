/*
 * Grants a skill on interaction. It pauses Alice, plays her pick-up animation, records the skill
 * as an event and reloads her skill status. After animation_time it shows the explanation UI until
 * C or a left click. add_lock holds the lock for the whole sequence, so repeat interactions are
 * refused until show_UI releases it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pick_up_new_skill : interact_with_lock
{
    public string new_skill_name;
    public UI_with_fade_ver2 explain_UI;
    GameObject alice_object;
    public string animation_name;
    public float animation_time;
    public override void unlocked_interact(GameObject alice_ref) {
        add_lock();
        alice_object = alice_ref;
        alice_ref.GetComponent<alice.FSM>().TransitionState(alice.StateType.pause);
        alice_ref.GetComponent<alice.FSM>().play_animation("Base Layer.pick_up");
        event_recorder.addEvent(new_skill_name, 1);
        alice_reference.instance.GetComponent<alice.FSM>().reload_skill_status(new_skill_name);
        Debug.Log("unlocked");
        StartCoroutine(show_UI());
    }
    private IEnumerator show_UI() {
        yield return new WaitForSeconds(animation_time);
        explain_UI.open_UI();
        // Waiting a frame keeps the input that opened the UI from closing it at once.
        yield return null;
        while (!Input.GetKeyDown(KeyCode.C) && !Input.GetMouseButtonDown(0)) {
            yield return null;
        }
        explain_UI.close_UI();
        alice_object.GetComponent<alice.FSM>().TransitionState_strong(alice.StateType.intermediate);
        remove_lock();
    }
}
