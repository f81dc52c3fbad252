/*
 * Activates every object in to_active, then deactivates every object in to_inactive. An object
 * that is in both lists ends up inactive, because the second loop runs last.
 */
using System.Collections.Generic;
using UnityEngine;

public class command_SetActiveByList : MonoBehaviour, command
{
    public List<GameObject> to_active;
    public List<GameObject> to_inactive;
    public void execute()
    {
        foreach (GameObject obj in to_active){
            obj.SetActive(true);
        }
        foreach (GameObject obj in to_inactive){
            obj.SetActive(false);
        }
    }
}
