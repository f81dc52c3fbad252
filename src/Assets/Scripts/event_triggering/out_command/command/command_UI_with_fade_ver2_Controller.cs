/*
 * When executed, opens or closes the linked UI_with_fade_ver2, as chosen by activeUI.
 */
using UnityEngine;

public class command_UI_with_fade_ver2_Controller : MonoBehaviour,command
{
   
    public bool activeUI;
    public UI_with_fade_ver2 UI_script;
    public void execute(){
        if (activeUI){
            UI_script.open_UI();
        }
        else{
            UI_script.close_UI();
        }
    }
}
