/*
 * Checkpoint that saves the game when Alice interacts while no interaction lock is held, then
 * parks her hidden at its position until C is pressed. reload takes an interaction lock, snaps the
 * camera and player, restores her state, records this object as the last checkpoint, saves and
 * starts waitForCPress. That coroutine releases the same lock and shows her again. The saved flag
 * refuses a second save in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class save : interactable
{
    public Sprite saving;
    public Sprite not_saving;
    protected SpriteRenderer Sp;
    public bool saved;
    public override void interact(GameObject alice_ref) {
        // reload receives the global player reference, not alice_ref.
        if (alice_ref.name == "alice" && world_reference.availableForInteract() && (!saved)) {
            reload(alice_reference.instance);
        }
    }
    protected IEnumerator waitForCPress(GameObject alice_ref) {
        // Skipping one frame stops a C press in the frame the save began from ending the wait at
        // once.
        yield return null;
        while (! Input.GetKeyDown(KeyCode.C) && saved) {
            yield return null;
        }
        world_reference.removeInteractLock();
        Sp.sprite = not_saving;
        alice_ref.GetComponent<alice.FSM>().unhide();
        alice_ref.transform.position = transform.position;
        saved = false;
    }
    void Awake() {
        Sp = GetComponent<SpriteRenderer>();
        Sp.sprite = not_saving;
        saved = false;
    }

    public virtual void reload(GameObject alice_ref)
    {
        Sp.sprite = saving;
        world_reference.addInteractLock();
        camera_reference.instance.transform.position = camera_reference.instance.GetComponent<simple_follow>().get_target_pos_follow_character();
        alice_ref.transform.position = transform.position;
        Debug.Log(alice_ref.transform.position);
        alice_ref.GetComponent<alice.FSM>().RestoreState();
        Debug.Log(alice_ref.transform.position);
        alice_ref.GetComponent<alice.FSM>().hide();
        alice_ref.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().Set_last_checkpoint(gameObject);
        GameManager.instance.GetComponent<GameManager>().Save();
        alice_reference.instance.GetComponent<alice.FSM>().retrieveAllMinions();
        saved = true;
        StartCoroutine(waitForCPress(alice_ref));
    }
}
