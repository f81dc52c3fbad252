/*
 * Singleton music registry. On Start it maps each child sound component by its object name, and it
 * plays or stops tracks by that name. It stops the previous scene track before starting a
 * different one, and it copies a music info container's image and texts into the music UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class common_sound_reference : MonoBehaviour {
	public static common_sound_reference instance;
	public float persist_time;

	[Serializable]
	public class sound_parameter{
		public Dictionary<string, sound> dict = new Dictionary<string, sound>();
	}

	[SerializeField]
	private string current_scene_music = "null";

	public UI_moveable music_UI;

	public sound_parameter string2music;

	public Image music_image;
	public Text music_name;
	public Text author_name;
	public Text license;

	void Awake(){
		if(instance == null){
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		string2music = new sound_parameter ();

		foreach (sound script in GetComponentsInChildren<sound>()) {
			// Dictionary.Add throws if two child sounds share an object name.
			string2music.dict.Add (script.gameObject.name, script);
		}
	}
	
	public void play_music(string music_name){
		// An unknown name throws KeyNotFoundException.
		string2music.dict [music_name].Play_music ();
	}

	public void stop_music(string music_name){
		string2music.dict [music_name].Stop_music ();
	}

	public void play_scene_music(string new_scene_music){
		Debug.LogFormat ("playing {0} after {1}", new_scene_music, current_scene_music);
		// Asking for the current track again leaves it playing. The string "null" marks that no
		// scene music has started yet, so nothing is stopped the first time.
		if (current_scene_music == new_scene_music) {
			//do nothing
		} else if (current_scene_music == "null") {//deal with first time
			play_music (new_scene_music);
			current_scene_music = string.Copy (new_scene_music);
		} else {
			stop_music (current_scene_music);
			play_music (new_scene_music);
			current_scene_music = string.Copy (new_scene_music);
		}
	}

	//music_UI
	public void changeToSceneInfo(GameObject info_container){
		music_info_container script = info_container.GetComponent<music_info_container> ();

		music_image.sprite = script.music_image;
		music_name.text = script.music_name;
		author_name.text = script.author;
		license.text = script.license;
	}
}
