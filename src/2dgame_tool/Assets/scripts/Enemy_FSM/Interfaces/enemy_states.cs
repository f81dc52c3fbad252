/*
 * Enemy state contract: a priority plus enter, update, fixed-update and exit hooks.
 */
using UnityEngine;

public interface enemy_states
{
    int GetPriority();
    void OnEnter();
    void OnUpdate();
    void OnFixedUpdate();
    void OnExit();
}
