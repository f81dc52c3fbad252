/*
 * Holds up to four choice buttons for a conversation. Each append activates the next button, sets
 * its text and color, records where it jumps, and re-places all active buttons. A press hides
 * every button and sends the stored box name and line to the ConversationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversationButtonManager : MonoBehaviour {
	public ConversationManager conversationManager;

	public GameObject Button_root;

	public struct jump_cmd{
		public string next_box_name;
		public int line;
	}
	[SerializeField]
	int acitve_buttons;

	public ConversationButtonPlacer buttonPlacer;

	public ConversationButtonColorer buttonColorer;

	/// <summary>
	/// Holds one jump target per button slot, indexed like the buttons under Button_root's first
	/// child.
	/// </summary>
	jump_cmd [] button_jump_data = new jump_cmd[4];

	public void clear_buttons(){
		set_all_button_to_false();
		acitve_buttons = 0;
	}

	public void append_button(string button_text, string new_conversation_box_name, int line){
		if (acitve_buttons < 4){
			set_button_true(acitve_buttons, button_text);
			buttonColorer.color_a_button(acitve_buttons);
			button_jump_data[acitve_buttons].next_box_name = new_conversation_box_name;
			button_jump_data[acitve_buttons].line = line;
			acitve_buttons ++;
			placeAllActiveButton();
		}
	}

	public void append_button_with_color(string button_text, string new_conversation_box_name, int line, string color){
		if (acitve_buttons < 4){
			// Only the grey color adds a button here; any other color string adds nothing. The
			// slot index is saved first because append_button increments the counter.
			if (color == "grey"){
				int idx = acitve_buttons;
				append_button(button_text, new_conversation_box_name, line);
				buttonColorer.color_a_button(idx, "grey");
			}
		}		
	}
    
	void set_all_button_to_false(){
		foreach (Transform child in Button_root.transform.GetChild (0)) {
			child.gameObject.SetActive (false);
		}
	}

	void set_button_true(int idx, string button_text){
		GameObject button_root = Button_root.transform.GetChild (0).GetChild (idx).gameObject;
		button_root.SetActive (true);
		button_root.transform.GetChild(0).gameObject.GetComponent<Text>().text = button_text;
	}

	public void detected_button_press(string i){
		int button_idx;
		// A string that does not parse leaves button_idx at 0, which selects the first button's
		// jump.
		int.TryParse (i, out button_idx);
		set_all_button_to_false();
		conversationManager.buttonJump (button_jump_data[button_idx].next_box_name, button_jump_data[button_idx].line);
	}

	public void placeAllActiveButton(){
		for (int i=0; i < acitve_buttons;i++){
			buttonPlacer.set_button_pos(i, acitve_buttons);
		}
	}
}
