/*
 * Moves target to ref_position's world position each time it is executed.
 */
using UnityEngine;

public class command_set_position : MonoBehaviour, command
{
	public Transform ref_position;
	public Transform target;
	public void execute(){
        target.position = ref_position.position;
    }
}
