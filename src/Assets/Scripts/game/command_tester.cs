/*
 * Runs target's command when executed, and also when the T key is pressed in a frame in which this
 * component updates.
 */
using UnityEngine;


public class command_Tester : MonoBehaviour, command
{
    public GameObject target;

    public void execute(){
        target.GetComponent<command>().execute();
    }

    void Update(){
        if (Input.GetKeyDown(KeyCode.T)){
            execute();
        }
    }
}
