/*
 * Executes the command on each direct child in hierarchy order, all within the same call.
 */
using UnityEngine;

public class command_container : MonoBehaviour, command
{
    public void execute(){
        foreach (Transform child in transform){
            child.GetComponent<command>().execute();
        }
    }
}
