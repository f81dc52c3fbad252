/*
 * Holds a topic's button text and marks the topic finished when executed, by recording event
 * status 1 under its object name, which the status test of 1 or more then reports.
 */
using UnityEngine;

public class MarisaTopicInfo : MonoBehaviour, command
{
    public string button_text;

    public string getButtonText()
    {
        return button_text;
    }

    public bool checkTopicFin()
    {
        Debug.LogFormat("{0} status: {1}", this.gameObject.name, event_recorder.getEventStatus(this.gameObject.name));
        return event_recorder.getEventStatus(this.gameObject.name) >= 1;
    }


    public void execute()
    {
        addTopic_inEnventRecorder();
    }

    public void addTopic_inEnventRecorder()
    {
        event_recorder.addEvent(this.gameObject.name, 1);
    }

}
