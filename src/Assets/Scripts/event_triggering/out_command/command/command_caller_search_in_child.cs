/*
 * Runs the command on the first object, among itself and its children, whose name equals
 * target_name.
 */
using UnityEngine;


public class command_caller_search_in_child : MonoBehaviour, command
{       
    public string target_name;

    public void execute(){
        if (target_name != null){
            execute_in_child(target_name);
        }
    }

    public void execute_in_child(string target_name){
        // The search covers this object's own components, and i.name is the GameObject's name, so
        // the first matching component in hierarchy order decides which object's command runs.
        foreach (MonoBehaviour i in this.GetComponentsInChildren<MonoBehaviour>()){
            if (i.name == target_name){
                i.GetComponent<command>().execute();
                return;
            }
        }
        return;

    }


}
