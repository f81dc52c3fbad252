/*
 * Forwards execute to the command on target, which is cached in Start.
 */
using UnityEngine;

public class command_caller_direct: MonoBehaviour, command
{
       
    public GameObject target;
    command called_command = null;
    // Start is called before the first frame update
    void Start() {
        called_command = target.GetComponent<command>();
    }

    public void execute(){
        // Before Start has run the cache is empty, so the command is looked up on target directly.
        if (called_command == null){
            target.GetComponent<command>().execute();
        }
        else{
            called_command.execute();
        }

    }

}
