/*
 * Shifts chen_ai into a new state. idle switches at once. fight waits two frames, then resets the
 * attack root, forces the pause_then_attack state and restores health. talk and pause_and_fight do
 * nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class command_Chen_state_shift : MonoBehaviour, command
{
    public enum nextState{
        idle, talk, fight, pause_and_fight
    }
    public nextState state;
    public Chen_AI chen_ai;

    public void execute()
    {
        if (state == nextState.idle){
            chen_ai.TransitionState_strong("idle");
        }
        if (state == nextState.fight){
            StartCoroutine(startFightStateAfterinitialization());
        }
    }

    IEnumerator startFightStateAfterinitialization(){
        // The two yields delay the switch until after the next two frames.
        yield return null;
        yield return null;
        chen_ai.resetAttackRoot();
        chen_ai.TransitionState_strong("pause_then_attack");
        chen_ai.resotreHealth();
    }
}
