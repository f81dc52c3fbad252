/*
 * Starts the boss fight if Chen_AI is disabled or dead: fires the event actions, enables and
 * resets the AI, then disables this trigger.
 */
using UnityEngine;

public class boss_start : interactable
{
    public GameObject Chen;
    public event_caller boss_event_caller;
    public override void interact(GameObject alice_ref) {
        Chen_AI chen_ai = Chen.GetComponent<Chen_AI>();
        if (!chen_ai.enabled || chen_ai.current_state_name == "death") {
            boss_event_caller.call_actions();
            chen_ai.enabled = true;
            chen_ai.reset_settings();
            gameObject.SetActive(false);
        }
    }
}
