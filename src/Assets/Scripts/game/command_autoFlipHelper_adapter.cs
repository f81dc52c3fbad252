/*
 * Calls flip on the AutoFlipHelper of flip_helper_container, passing the inverse of flip_to_right.
 */
using UnityEngine;

public class command_AutoFlipHelper_Adapter : MonoBehaviour, command
{
    public bool flip_to_right;
    public GameObject flip_helper_container;

    public void execute(){
        flip_helper_container.GetComponent<AutoFlipHelper>().flip(!flip_to_right);
    }
}
