/*
 * Draws an aiming line from a center point along a direction. The line stops at the first collider
 * on the blocking layers or at a fixed length, and it is recolored by charge level.
 */
using UnityEngine;
using UnityEngine.UI;

public class StraightLineAttack_Indicator : MonoBehaviour {

	public LayerMask blocking_layers;
	public GameObject lineRenderer_holder;
	private LineRenderer lineRenderer;
	public float length_constraint;

	public Transform center;

	public Color charging_color;
	public Color full_charged_color;

	// Use this for initialization
	void Start () {
		// The LineRenderer is looked up here, so setLineRendererPos and setColor only work after
		// Start has run.
		lineRenderer = lineRenderer_holder.GetComponent<LineRenderer>();
	}

	public void castRayAtPos(Vector3 target_pos){
		// The Vector3 difference converts to a Vector2 here, which drops z.
		castRayAtDir (target_pos - center.position);
	}

	public void castRayAtDir(Vector2 relative_pos){
		Vector2 center_2D = new Vector2 (center.position.x, center.position.y);
		RaycastHit2D ray_result = Physics2D.Raycast (center_2D, relative_pos, length_constraint, blocking_layers);
		Vector3 tempt;

		// With no hit within length_constraint, the line runs the full length along the normalized
		// direction; otherwise it ends at the hit point.
		if (ray_result.transform == null){
			tempt = (Vector3)center_2D + (Vector3)relative_pos.normalized * length_constraint;
			setLineRendererPos (center_2D, (Vector2)tempt);
		} else {
			Vector2 end_point = ray_result.point;
			setLineRendererPos (center_2D, end_point);
		}
	}

	public void setLineRendererPos(Vector2 pos1, Vector2 pos2){
		lineRenderer.SetPosition (0, pos1);
		lineRenderer.SetPosition (1, pos2);
	}

	public void open(){
		lineRenderer_holder.SetActive (true);
	}

	public void close(){
		lineRenderer_holder.SetActive (false);
	}

	public void setColor(int level){
		if (level == 1){
			lineRenderer.startColor = charging_color;
			lineRenderer.endColor = charging_color;
		} else if (level == 2){
			lineRenderer.startColor = full_charged_color;
			lineRenderer.endColor = full_charged_color;
		}
	}
}
