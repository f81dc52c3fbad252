/*
 * Places conversation buttons in a vertical column.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConversationButtonPlacer : MonoBehaviour {

	public Vector2 center_pos;
	public List<RectTransform> buttons;
	public float interval = 40.0f;

	public void set_button_pos(int button_idx, int total_active_button) {
		// Spreads the buttons evenly around y 0 with the first on top; with 3 buttons and interval
		// 40, indices 0, 1 and 2 get 40, 0 and -40.
		float delta_y = (((total_active_button - 1) / 2f) - button_idx) * interval;
		Vector2 up_delta = new Vector2 (0, delta_y);
		buttons[button_idx].anchoredPosition = up_delta;
	}
}
