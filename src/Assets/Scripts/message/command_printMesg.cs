/*
 * Writes mesg to the Unity console each time it is executed.
 */
using UnityEngine;

public class command_printMesg : MonoBehaviour, command
{
    public string mesg;

    public void execute(){
        Debug.Log(mesg);
    }

}
