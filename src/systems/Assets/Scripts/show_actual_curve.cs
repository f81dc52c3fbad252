/*
 * Draws a Route with a line renderer: showRoute samples num_points points along the curve and
 * offsets them by show_parent's position.
 */
using UnityEngine;

public class show_actual_curve : MonoBehaviour {

	public LineRenderer lineRenderer;
	public Route curve_indicatior;
	public int num_points;
	Vector3[] points_position;
	public Transform show_parent;
	bool have_move_parent;

	// Use this for initialization
	void Start () {
		have_move_parent = show_parent != null;
		lineRenderer.positionCount = num_points;
		points_position = new Vector3[num_points];
	}

	public void acitvateLineRenderer(){
		lineRenderer.gameObject.SetActive (true);
	}

	public void deacitvateLineRenderer(){
		lineRenderer.gameObject.SetActive (false);
	}

	public void showRoute(){
		// num_points must be at least 2; with 5, the samples are at t 0, 0.25, 0.5, 0.75 and 1.
		float inteval = 1.0f / (num_points - 1);
		for (int i = 0; i < num_points; i++) {
			points_position [i] = (show_parent.position + curve_indicatior.get_route (inteval * i));
		}
		lineRenderer.SetPositions (points_position);
	}

	public void setRouteRelative(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4){
		// Writes the four local control points through Route.set_point, indices 0 to 3 in order.
		curve_indicatior.set_point (0, pos1);
		curve_indicatior.set_point (1, pos2);
		curve_indicatior.set_point (2, pos3);
		curve_indicatior.set_point (3, pos4);
	}

	public void setColor(Color new_color){
		lineRenderer.endColor = new_color;
		lineRenderer.startColor = new_color;
	}
}
