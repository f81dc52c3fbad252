/*
 * Charge meter that slides a mask container between an empty and a full marker; it starts hidden
 * and empty, and tints the sprite by charge level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargingIndicator : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public Transform mask_container;

	public Transform empty_pos, full_pos;

	public Color charging_color;
	public Color full_charged_color;

	// Use this for initialization
	void Start () {
		close();
	}

	public void chargedTo(float por){
		// Lerp clamps por to 0..1, so 0.25 puts the mask a quarter of the way from empty_pos to
		// full_pos.
		mask_container.position = Vector3.Lerp (empty_pos.position, full_pos.position, por);
	}

	public void open(){
		mask_container.gameObject.SetActive (true);
	}

	public void close(){
		chargedTo (0);
		mask_container.gameObject.SetActive (false);
	}

	public void setColor(int level){
		if (level == 1){
			spriteRenderer.color = charging_color;
		} else if (level == 2){
			spriteRenderer.color = full_charged_color;
		}
	}
}
