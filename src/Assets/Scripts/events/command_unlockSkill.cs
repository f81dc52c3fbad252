/*
 * Records the skill name as an event with state 1, then asks the FSM on alice_reference.instance
 * to reload that skill's status.
 */
using UnityEngine;

public class command_unlockSkill : MonoBehaviour, command
{
    public string new_skill_name;
    public void execute(){
        event_recorder.addEvent(new_skill_name, 1);
        alice_reference.instance.GetComponent<alice.FSM>().reload_skill_status(new_skill_name);
    }
}
