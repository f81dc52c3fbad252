/*
 * Triggers an interaction on interact_trigger as if the player made it, choosing the component by
 * interact_type. "interact_with_lock" calls unlocked_interact and "interactable" calls interact,
 * both with world_reference.get_player(). Any other string does nothing.
 */
using UnityEngine;

public class command_InteractAdapter : MonoBehaviour, command
{
    public GameObject interact_trigger;
    public string interact_type;
    public void execute(){
        switch (interact_type){
            case "interact_with_lock":
                interact_trigger.GetComponent<interact_with_lock>().unlocked_interact(world_reference.get_player());
                break;
            
            case "interactable":
                interact_trigger.GetComponent<interactable>().interact(world_reference.get_player());
                break;

        }
        
    }
}
