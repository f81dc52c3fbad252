/*
 * Enables the Chen_AI on target and calls its reset_settings, but only when target_AI_name equals
 * the single name it checks; any other name does nothing.
 */
using UnityEngine;

public class command_FightStarter : MonoBehaviour, command
{
    public Transform target;
    public string target_AI_name;

    public void execute()
    {
        if (target_AI_name == "Chen"){
            target.GetComponent<Chen_AI>().enabled = true;
            target.GetComponent<Chen_AI>().reset_settings();
        }
    }
}
