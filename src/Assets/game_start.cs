/*
 * Reloads the save, then respawns at the saved last checkpoint found on the world's first child.
 */
using UnityEngine;

public class game_start : MonoBehaviour
{
    public void Game_start()
    {
        GameManager.instance.GetComponent<GameManager>().Load();
        world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().Load_last_checkpoint();
    }
}
