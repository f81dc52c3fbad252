/*
 * State contract with a priority and enter, update and exit hooks, but no fixed update.
 */
using UnityEngine;

public interface Istate
{
    int GetPriority();
    void OnEnter();
    void OnUpdate();
    void OnExit();
}
