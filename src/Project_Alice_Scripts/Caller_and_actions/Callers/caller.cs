/*
 * Runs execute_action on the action component of each direct child, in hierarchy order.
 */
using UnityEngine;

public class caller : MonoBehaviour
{
    public void call_actions()
    {
        foreach(Transform child in transform)
        {
            child.gameObject.GetComponent<action>().execute_action();
        }
    }
}
