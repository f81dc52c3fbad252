/*
 * Contract for things a minion can pick up, given the picking minion's state manager.
 */
using UnityEngine;

public interface minion_pickable
{
    void PickUp_Event(pos_minion_states_manager minion);
}
