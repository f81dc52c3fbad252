/*
 * Single-method contract for anything that executes an action.
 */
using UnityEngine;

public interface action
{
    void execute_action();
}
