/*
 * Runs dialogue scripts in which each line is either text, typed out one character at a time, or a
 * command prefixed with inbuild- or callback-. showDialogue takes the interaction lock and starts
 * process_dialog, which runs process_until_stop on a click or the C key. process_until_stop
 * executes consecutive command lines until a text line is printed or a command stops it. Talk
 * locks block advancing, and end_conversation releases the interaction lock and closes the UI.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConversationManager : MonoBehaviour {
	public GameObject dialogueBox;
	public Text dialogueText;
	public Text nameText;

	public float print_interval = 0.1f;

	[TextArea(1,3)]
	public string[] dialogueLines;
	[SerializeField]
	private int currentLine;

	public bool in_use;

	public GameObject ConversationDataRoot;
	public UI_with_fade_ver2 UI_script;

	public ConversationButtonManager buttonManager;

	public int talk_locks;

	public static ConversationManager instance;
	private int abort_on_add_line;
	private bool process_until_stop_is_processing;

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		UI_script = gameObject.GetComponent<UI_with_fade_ver2>();
	}

	public void add_talk_lock(){
		talk_locks ++;
	}

	public void minus_talk_lock(){
		talk_locks --;
	}
	
	public void showDialogue(string [] dialogueData, GameObject conversation_root){
		// The call is ignored while a conversation is running or when world_reference reports that
		// interaction is unavailable.
		if (!in_use && world_reference.availableForInteract()) {
			in_use = true;
			world_reference.addInteractLock ();
			ConversationDataRoot = conversation_root;
			start_dialog_as_new(dialogueData, 0);
			if (!UI_script.getActiveState()){
				UI_script.open_UI ();
			}
			StartCoroutine(process_dialog ());
		}
		
    }

	public void start_dialog_as_new(string [] dialogueData, int new_currentLine){
		if (dialogueData.Length == 0) {
			Debug.Log ("Conversation Data is empty");
			return;
		} else {
			dialogueLines = dialogueData;
			// Loading a box clears all talk locks, including any added by the script.
			talk_locks = 0;
			currentLine = new_currentLine;
			process_until_stop ();
		}
	}


	private void process_until_stop(){
		// A jump command starts a nested call while the outer call is still running. That nested
		// call raises abort_on_add_line, so only the outermost call moves past the stopping line.
		if (process_until_stop_is_processing) {
			abort_on_add_line += 1;
		}

		process_until_stop_is_processing = true;
		
		while (currentLine < dialogueLines.Length && respond_to_dialog (dialogueLines [currentLine])) {
			currentLine++;
		}
		if (abort_on_add_line > 0) {
			abort_on_add_line -= 1;
			return;
		}
		currentLine++;
		process_until_stop_is_processing = false;
	}

	public void end_conversation(){
		in_use = false;
		world_reference.removeInteractLock ();
		UI_script.close_UI ();
		ConversationDataRoot.GetComponent<ConversationData_Root>().end_of_conversation();
	}

	IEnumerator process_dialog(){
		// Waits one frame so a click in the frame the conversation starts is not also read as
		// advancing it.
		yield return null;
		
		while (currentLine <= dialogueLines.Length){
			if ((Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.C)) && talk_locks <= 0){
				Debug.LogFormat ("Start processing, {0}",currentLine);
				process_until_stop ();
			}
			yield return null;
		}
		
		end_conversation ();
	}

	/// <summary>
	/// Returns whether processing continues to the next line: callbacks always continue, text
	/// always stops, and inbuild commands decide for themselves.
	/// </summary>
	bool respond_to_dialog(string dialog){
		if (dialog.StartsWith("inbuild-")){
			dialog = dialog.Remove(0,8);
			return call_in_build(dialog);
		} else if (dialog.StartsWith("callback-")){
			dialog = dialog.Remove(0,9);
			call_outside(dialog);
			return true;
		} else{
			printALine(dialogueLines[currentLine]);
			return false;
		}
	}

	public void printALine(string line){
		StartCoroutine(printALineProcess(line));
	}

	IEnumerator printALineProcess(string line){
		// The lock keeps process_dialog from advancing while the line is typing. The first yield
		// keeps the click that printed the line from also skipping it.
		add_talk_lock ();
		yield return null;
		float timer = 0.0f;
		int total_chars_printed = 0;
		int total_chars = line.Length;
		
		while (total_chars_printed < total_chars){
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.C)){
				// A click shows the whole line, then waits a frame before releasing the lock, so
				// process_dialog does not read the same click as advancing.
				yield return null;
				dialogueText.text = line;
				minus_talk_lock ();
				yield break;
			} else {
				dialogueText.text = line.Substring (0, total_chars_printed + 1); 
				// Each full print_interval in the timer reveals one more character, so at 0.1 a
				// 20-character line takes about 2 seconds. An empty line releases the lock at
				// once.
				while (timer >= print_interval) {
					timer -= print_interval;
					total_chars_printed += 1;
				} 
				timer += Time.deltaTime;
				yield return null;
			}
		}
		minus_talk_lock ();
	}

	/// <summary>
	/// Commands are split on '-', so names, button texts and parameters cannot contain '-'.
	/// Commands that return false stop on this line and wait for a click, and unknown names stop as
	/// well.
	/// </summary>
	bool call_in_build(string func_and_para){
		string[] func_sets = func_and_para.Split('-');
		string func_name = func_sets [0];
		switch (func_name) {
		case "pause_player":
			alice_reference.instance.GetComponent<alice.FSM>().TransitionState(alice.StateType.pause);
			return true;
		case "start_player":
			alice_reference.instance.GetComponent<alice.FSM>().TransitionState_strong(alice.StateType.intermediate);
			return true;
		case "jump_direct":
			int new_line;
			int.TryParse (func_sets [1], out new_line);
			inbuild_jump_absolute (new_line);
			return false;
		
		case "jump_box":
			int new_line_from_zero;
			int.TryParse (func_sets [2], out new_line_from_zero);
			inbuild_jump_box(func_sets [1], new_line_from_zero);
			return false;
		
		case "wait_a_click":
			return false;
		case "exit":
			inbuild_end_conversation();
			// Setting currentLine to the end lets process_dialog finish without another click.
			return true;
		case "add_talk_lock":
			add_talk_lock ();
			return false;
		case "release_talk_lock":
			minus_talk_lock ();
			return true;

		case "clear_buttons":
			buttonManager.clear_buttons();
			return true;

		case "append_button":
			int new_next_line_from_zero;
			// The format is append_button-text-box name-line, optionally followed by -grey; any
			// other fifth part adds no button.
			int.TryParse (func_sets [3], out new_next_line_from_zero);
			Debug.Log (func_sets.Length);
			if (func_sets.Length <= 4){
				buttonManager.append_button(func_sets[1], func_sets[2], new_next_line_from_zero);
			} else {
				
				if (func_sets[4] == "grey"){
					buttonManager.append_button_with_color(func_sets[1], func_sets[2], new_next_line_from_zero, "grey");
				}	
			}
			return true;

		case "skip":
			return true;

		case "change_speaker_name":
			inbuild_changeSpeakerName(func_sets[1]);
			return true;
			
		default:
			break;
		}
		return false;
	}

	public void inbuild_changeSpeakerName(string new_name){
		nameText.text = new_name;
	}

	public void buttonJump(string next_box_name, int line){
		inbuild_jump_box (next_box_name, line);
	}

	void inbuild_jump_absolute(int newline_idx){
		Debug.Log (newline_idx);
		currentLine = newline_idx;
		process_until_stop ();
	}

	void inbuild_jump_box(string box_name, int lines){
		GameObject next = ConversationDataRoot.GetComponent<ConversationData_Root> ().getConversationBoxByName (box_name);
		
		
		if (next == null){
			Debug.Log ("nex box is null, possibly the wrong name");
			return;
		}

		start_dialog_as_new (next.GetComponent<ConversationData> ().dialogueLines, lines);
	}

	void inbuild_end_conversation(){
		currentLine = dialogueLines.Length;
	}

	void inbuild_wait_and_add_talk_lock(){
		add_talk_lock();
	}

	private void call_outside(string name_and_para){
		Debug.LogFormat ("called outside {0}", name_and_para);
		// The format is callback-box name-object name-parameter. Each callback object of that box
		// with the given name gets call_event(parameter) if it has a talk_event; otherwise its
		// command's execute() is called.
		string[] func_sets = name_and_para.Split('-');
		
		foreach (GameObject item in ConversationDataRoot.GetComponent<ConversationData_Root>().getConversationBoxByName(func_sets[0]).gameObject.GetComponent<ConversationData>().callback_funcs){
			if(item.name == func_sets[1]){
				if (item.GetComponent<talk_event>() != null){
					item.GetComponent<talk_event>().call_event (func_sets[2]);
				} else {
					item.GetComponent<command>().execute();
				}
				
			}
		}
	}
}
