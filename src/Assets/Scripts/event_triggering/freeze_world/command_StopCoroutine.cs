/*
 * Executing it calls stop on target, a coroutine_root.
 */
using UnityEngine;

public class command_StopCoroutine : MonoBehaviour, command
{
    public coroutine_root target;

    public void execute()
    {
        target.stop();
    }
}
