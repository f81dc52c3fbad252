/*
 * Tutorial cat that the player's minion can pick up. On pickup, the minion takes the cat's sprite
 * and the cat hides. When that minion finishes retrieving, the three handlers on end_of_retrieve
 * run in subscription order. They drop the cat beside the minion with velocity vel and enable the
 * Marisa conversation, restore both sprites and the cat's physics, then mark the cat
 * picked_and_retrieved. The picked state blocks a second pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorial_cat : MonoBehaviour, minion_pickable
{
    public enum picked_states{un_picked, picked, picked_and_retrieved}
    GameObject minion;
    public GameObject topic_with_marisa;
    public Sprite new_sprite;
    Sprite old_sprite;
    public Vector2 vel;
    public picked_states picked;
    public GameObject feet;
    public Animator animator;
    public GameObject marisa_conversation;
    private void OnEnable() {
        feet.SetActive(true);
    }
    public void PickUp_Event(pos_minion_states_manager in_minion) {
        if (picked == picked_states.un_picked) {
            picked = picked_states.picked;
            // The minion is the parent of the state manager passed in.
            minion = in_minion.transform.parent.gameObject;
            in_minion.end_of_retrieve += cat_stay_aside;
            in_minion.end_of_retrieve += change_sprite_back;
            in_minion.end_of_retrieve += set_pick_state_when_retrieved;
            cat_picked();  // change sprite immediate
        }
    }


    public void set_pick_state_when_retrieved(pos_minion_states_manager.pick_state next_state, pos_minion_states_manager script) {
         picked = picked_states.picked_and_retrieved;
    }
    
    public void cat_stay_aside(pos_minion_states_manager.pick_state next_state, pos_minion_states_manager script) {
        transform.position = minion.transform.position;
        gameObject.GetComponent<Rigidbody2D>().velocity = vel;
        marisa_conversation.SetActive(true);
    }
    public void cat_picked() {
        // Saves the minion's own sprite so change_sprite_back can restore it.
        old_sprite = minion.GetComponent<SpriteRenderer>().sprite;
        minion.GetComponent<SpriteRenderer>().sprite = new_sprite;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }
    public void change_sprite_back(pos_minion_states_manager.pick_state next_state, pos_minion_states_manager script) {
        minion.GetComponent<SpriteRenderer>().sprite = old_sprite;
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        feet.SetActive(true);
        StartCoroutine(changeToIdleAnimation());
    }
    IEnumerator changeToIdleAnimation() {
        // Switches the cat to its idle animation one second after it reappears.
        yield return new WaitForSeconds(1);
        animator.Play("tut_cat");
    }
}
