/*
 * Forwards execute to target's command and also runs that command whenever this component is
 * disabled.
 */
using UnityEngine;

public class command_CallOnDisable : MonoBehaviour, command
{

    public Transform target;

    void OnDisable(){
        target.GetComponent<command>().execute();
    }

    public void execute(){
        target.GetComponent<command>().execute();
    }
}
