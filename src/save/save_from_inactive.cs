/*
 * Checkpoint variant whose reload records the enterence object, not itself, as the last checkpoint
 * and skips minion retrieval. Otherwise it repeats the base reload, holding the interaction lock
 * until waitForCPress releases it.
 */
using UnityEngine;


public class save_from_inactive :save{
    public GameObject enterence;

    public override void reload(GameObject alice_ref)
    {
        Sp.sprite = saving;
        world_reference.addInteractLock();
        camera_reference.instance.transform.position = camera_reference.instance.GetComponent<simple_follow>().get_target_pos_follow_character();
        alice_ref.transform.position = transform.position;
        alice_ref.GetComponent<alice.FSM>().RestoreState();
        alice_ref.GetComponent<alice.FSM>().hide();
        alice_ref.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Debug.Log(enterence.name);
        world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().Set_last_checkpoint(enterence);
        GameManager.instance.GetComponent<GameManager>().Save();

        saved = true;
        StartCoroutine(waitForCPress(alice_ref));
    }
}
