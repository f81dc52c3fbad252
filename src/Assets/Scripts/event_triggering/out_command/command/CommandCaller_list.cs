/*
 * Runs commands from a serialized list, either by name or by position. Start maps each entry's
 * object name to its index and skips entries without a command, and callByName builds that map
 * itself if it is called before Start.
 */
using System.Collections.Generic;
using UnityEngine;



public class CommandCaller_list : MonoBehaviour{
    [SerializeField] List<Transform> commands = new List<Transform>();
    Dictionary<string, int> command_dict = new Dictionary<string, int>();
    bool initialized = false;
    void Start(){
        for (int i = 0; i < commands.Count; i++){
            if (commands[i].GetComponent<command>() != null){
                // Duplicate names overwrite each other, so the later index wins.
                command_dict[commands[i].name] = i;
            }
        }
        initialized = true;
    }

    public void callByName(string name){
        // check if initialized
        if (!initialized){
            Start();
        }

        if (!command_dict.ContainsKey(name)){
            Debug.LogFormat("Could not find {0}", name);
            return;
        }
        commands[command_dict[name]].GetComponent<command>().execute();
    }

    public void callByIndex(int idx){
        // Indexes the list directly, without the name map.
        commands[idx].GetComponent<command>().execute();
    }
}
