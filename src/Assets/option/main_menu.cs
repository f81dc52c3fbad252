/*
 * Handles the main menu buttons: start spawns save_package and loads the last checkpoint one frame
 * later, settings loads the select_load scene, and exit quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

 
public class main_menu : MonoBehaviour
{
    public GameObject save_package;
    public void start_button(){
        Instantiate(save_package);
        StartCoroutine(Start_up());
    }

    IEnumerator Start_up(){
        // Waiting one frame lets objects created by the Instantiate call run Start before the
        // checkpoint load.
        yield return null;
        // The first child of world_reference must carry last_check_point.
        world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().Load_last_checkpoint();

    }
    public void setting_button(){
        SceneManager.LoadScene("select_load");
        
    }
    public void exit_button(){
        Application.Quit();
    }


}
