/*
 * Adds or removes one talk lock on the shared ConversationManager, as chosen by unlock, and first
 * logs event_msg when it is set.
 */
using UnityEngine;

public class command_talk_lock : MonoBehaviour, command
{

    public string event_msg;
    public bool unlock = false;

    public void execute(){
        if (event_msg != null){
            Debug.Log(event_msg);
        }
        if (unlock){
            ConversationManager.instance.minus_talk_lock();
        }
        else{
            ConversationManager.instance.add_talk_lock();
        }
    }
}
