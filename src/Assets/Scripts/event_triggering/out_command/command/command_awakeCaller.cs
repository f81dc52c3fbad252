/*
 * Forwards execute to target's command and also runs it once from Awake.
 */
using UnityEngine;

public class command_AwakeCaller : MonoBehaviour, command
{

    public Transform target;

    void Awake(){
        target.GetComponent<command>().execute();
    }

    public void execute(){
        target.GetComponent<command>().execute();
    }
}
