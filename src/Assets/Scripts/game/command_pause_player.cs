/*
 * When pause is true, moves the FSM on alice_reference.instance into the pause state. When pause
 * is false, forces it into the intermediate state through TransitionState_strong.
 */
using UnityEngine;

public class command_pause_player : MonoBehaviour, command
{
    public bool pause;
    public void execute(){
        if (pause){
            alice_reference.instance.GetComponent<alice.FSM>().TransitionState(alice.StateType.pause);
        }
        else{
            alice_reference.instance.GetComponent<alice.FSM>().TransitionState_strong(alice.StateType.intermediate);
        }
    }
}
