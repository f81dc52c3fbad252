/*
 * Special entry for this scene: runs the house gate command, then places the player at the
 * checkpoint through its reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class scene0_1_enternce: MonoBehaviour, enternce
{
    public GameObject house_gate_command;
    public save check_point;
    public void load(GameObject player){
        Debug.Log("special enter is called");
        house_gate_command.GetComponent<command>().execute();
        check_point.reload(player);
    }
}
