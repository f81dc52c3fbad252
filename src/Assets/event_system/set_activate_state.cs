/// <summary>
/// Sets target's active state to after_state when the event action runs.
/// </summary>
public class set_activate_state : event_action
{
    public UnityEngine.GameObject target;
    public bool after_state;
    public override void act()
    {
        target.SetActive(after_state);
    }
}
