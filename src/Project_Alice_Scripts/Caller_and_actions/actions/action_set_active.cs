/*
 * Action that, when executed, activates or deactivates target according to set_to_active.
 */
using UnityEngine;

public class action_set_active : MonoBehaviour, action
{
    public GameObject target;
    public bool set_to_active;
    public void execute_action()
    {
        if (set_to_active)
        {
            target.SetActive(true);
        }
        else
        {
            target.SetActive(false);
        }
    }
}
