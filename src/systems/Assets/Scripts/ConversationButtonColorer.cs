/*
 * Sets a conversation button's text to white by default, or grey when passed the string "grey";
 * any other color string changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConversationButtonColorer : MonoBehaviour
{
	public Color white;
	public Color grey;

	public List<Text> buttons_text;

	public void color_a_button(int idx, string color = null){
		if (color == null)
		{
			buttons_text[idx].color = white;
		}
		if (color == "grey"){
			buttons_text[idx].color = grey;
		}
	}
}
