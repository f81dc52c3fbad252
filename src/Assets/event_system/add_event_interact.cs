/// <summary>
/// Records event_name at event_status in event_recorder when interacted with.
/// </summary>
public class add_event_interact : interactable
{
    public string event_name;
    public int event_status;

    public override void interact(UnityEngine.GameObject alice_ref)
    {
        event_recorder.addEvent(event_name,event_status);
    }

}
