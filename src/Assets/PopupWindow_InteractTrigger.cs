/*
 * Interaction trigger that locks itself, runs a start command, then opens a popup after a
 * real-time delay. The popup can be closed through buttonCloseUI only after a second delay has
 * passed; closing runs an end command. execute removes the lock again, so the trigger becomes
 * usable when something calls it as a command.
 */
using UnityEngine;
using System.Collections;

public class PopupWindow_InteractTrigger : interact_with_lock, command
{
    public UI_with_fade_ver2 explain_UI;
    public float pause_time_before_popup;
    public float pause_time_after_popup;

    public GameObject command_conatiner_popup_start;
    public GameObject command_conatiner_popup_end;
    bool popupfin;
    public override void unlocked_interact(GameObject alice_ref)
    {
        add_lock();

        command_conatiner_popup_start.GetComponent<command>().execute();

        StartCoroutine(show_UI());
    }

    /// <summary>
    /// WaitForSecondsRealtime is used so both pauses still elapse when Time.timeScale is zero.
    /// </summary>
    private IEnumerator show_UI()
    {
        popupfin = false;
        yield return new WaitForSecondsRealtime(pause_time_before_popup);
        explain_UI.open_UI();
        yield return null;
        yield return new WaitForSecondsRealtime(pause_time_after_popup);   
        popupfin = true;
    }

    public void buttonCloseUI()
    {
        // Clicks before the post-popup delay ends are ignored, and the flag is cleared after
        // closing so the end command runs only once per opening.
        if(popupfin)
        {
            Debug.Log("Closing UI");
            explain_UI.close_UI();
            command_conatiner_popup_end.GetComponent<command>().execute();
            popupfin = false;
        }
    }

    public void execute()
    {
        remove_lock();
    }
}
