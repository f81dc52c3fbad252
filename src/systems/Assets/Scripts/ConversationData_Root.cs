/*
 * Starting point of a conversation. Interacting with it or executing it sends the first box's
 * lines to ConversationManager, and its children are looked up by name as further boxes.
 */
using UnityEngine;

public class ConversationData_Root : interact_with_lock, command
{
	public ConversationData first_conversation_data;
	public bool release_conversation_lock;
	public bool pause_player;
    public void execute() {
        unlocked_interact(alice_reference.instance);
    }

	public override void unlocked_interact(GameObject alice_ref){
		// Unless release_conversation_lock is set, the lock from the base class is added.
		if (!release_conversation_lock){
			add_lock();
		}
		if (pause_player){
			Debug.Log ("pause player not impletemented");
		}
		ConversationManager.instance.showDialogue(first_conversation_data.dialogueLines, gameObject);
    }
    
	public virtual void end_of_conversation(){
		bool i_hope_s_use_less_but_i_don_t_think_so = pause_player;
	}
    
	public virtual GameObject getConversationBoxByName(string name){
		// Searches direct children only and returns the first name match, or null if there is
		// none.
		foreach (Transform child in transform) {
			if (child.gameObject.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}
}
