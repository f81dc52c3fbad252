/*
 * Records event_name with event_fin_state in event_recorder, whether it runs as a command or as a
 * talk event, whose parameter it ignores.
 */
using UnityEngine;


public class command_add_event : MonoBehaviour, command, talk_event
{
    public string event_name;
    public int event_fin_state;

    public void execute(){
        event_recorder.addEvent(event_name, event_fin_state);
    }

    public void call_event(string param){
        execute();
    }

}
