/*
 * Records the scene and object name of the save point last used, and later reloads there through
 * the camera's scene loader; it falls back to the first scene and entry when nothing has been
 * recorded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//the last save point that alice used. sits on child 0 of world_reference
public class last_check_point : MonoBehaviour
{
    public check_point_data data;
    // where a new game starts
    public string first_scene_name = "Level1-0";
    public string first_entry_name = "enter_by_CG1";

    public void Set_last_checkpoint(GameObject check_point)
    {
        data = new check_point_data();
        data.scene_name = SceneManager.GetActiveScene().name;
        data.check_point_name = check_point.name;
    }

    public void Load_last_checkpoint()
    {
        // Child 1 of the camera is the scene_load object, which is activated before it is asked to
        // load.
        GameObject loader = camera_reference.instance.transform.GetChild(1).gameObject;
        loader.SetActive(true);
        if (data == null || string.IsNullOrEmpty(data.scene_name))
        {
            loader.GetComponent<scene_load>().changeScene(first_scene_name, first_entry_name);
            return;
        }
        loader.GetComponent<scene_load>().changeScene(data.scene_name, data.check_point_name);
    }
}
