/*
 * Sets targe_object active or inactive. With toggle on, execute reads the object's current
 * activeSelf and flips it, overwriting active. With toggle off, it applies the stored active flag
 * as it is.
 */
using UnityEngine;

public class command_set_active : MonoBehaviour, command
{
    public GameObject targe_object;
    public bool toggle = true;
    public bool active;

    private void initialize(){
        if (targe_object.activeSelf){
            active = true;
        }
        else{
            active = false;
        }
    }

    public void execute(){
        if (toggle){
            initialize();
            active = !active;
            targe_object.SetActive(active);
        }
        else{
            targe_object.SetActive(active);
        }
    }

}
