/// <summary>
/// Base for actions that event_caller runs on its children through act.
/// </summary>
public abstract class event_action : UnityEngine.MonoBehaviour
{
    public abstract void act();
   
}
