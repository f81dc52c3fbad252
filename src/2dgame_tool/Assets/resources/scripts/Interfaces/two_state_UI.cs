/*
 * Contract for UI elements with an open state and a closed state.
 */
using UnityEngine;

public interface two_state_UI
{
    void openUI();
    void closeUI();
}
