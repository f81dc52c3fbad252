/*
 * Forwards execute to target's command and also runs it, with a log line naming the target, each
 * time this component is enabled.
 */
using UnityEngine;

public class command_CallOnEnable : MonoBehaviour, command
{

    public Transform target;

    void OnEnable(){
        Debug.LogFormat("calling {0}", target.gameObject.name);
        target.GetComponent<command>().execute();
    }

    public void execute(){
        target.GetComponent<command>().execute();
    }
}
