/*
 * Tells the shared rolling_background_Manager to switch to the background named background_name.
 */
using UnityEngine;

public class command_change_background : MonoBehaviour, command
{
    public string background_name;

    public void execute(){
        rolling_background_Manager.instance.choose_back_ground(background_name);
    }
}
