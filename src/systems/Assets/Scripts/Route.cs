/*
 * Cubic Bézier curve defined by four control points. It can draw itself as gizmos and evaluate
 * points in local space, in world space, or from four given positions, and every returned point
 * has z set to 0.
 */
using UnityEngine;

public class Route : MonoBehaviour {

	[SerializeField]
	private Transform[] controlPoints;
	private Vector2 gizmosPosition;
	public bool show;

	void OnDrawGizmos(){
		if (show) {
			for (float t = 0; t <= 1; t += 0.05f) {

				// These are the Bernstein weights; at t 0.5 they are 0.125, 0.375, 0.375 and
				// 0.125.
				gizmosPosition = Mathf.Pow (1 - t, 3) * controlPoints [0].position +
				3 * Mathf.Pow (1 - t, 2) * t * controlPoints [1].position +
				3 * (1 - t) * Mathf.Pow (t, 2) * controlPoints [2].position +
				Mathf.Pow (t, 3) * controlPoints [3].position;
				Gizmos.DrawSphere (gizmosPosition, 0.1f);
			}

			// The lines show the handles, from the first point to the second and from the third
			// point to the fourth.
			Gizmos.DrawLine (new Vector2 (controlPoints [0].position.x, controlPoints [0].position.y), new Vector2 (controlPoints [1].position.x, controlPoints [1].position.y));
			Gizmos.DrawLine (new Vector2 (controlPoints [2].position.x, controlPoints [2].position.y), new Vector2 (controlPoints [3].position.x, controlPoints [3].position.y));
		}
	}

	public Vector3 get_route(float t){
		// Uses local positions, so the result is relative to each point's parent;
		// get_absolute_route uses world positions instead.
		gizmosPosition = Mathf.Pow (1 - t, 3) * controlPoints [0].localPosition +
		3 * Mathf.Pow (1 - t, 2) * t * controlPoints [1].localPosition +
		3 * (1 - t) * Mathf.Pow (t, 2) * controlPoints [2].localPosition +
		Mathf.Pow (t, 3) * controlPoints [3].localPosition;
		return new Vector3 (gizmosPosition.x, gizmosPosition.y, 0.0f);
	}

	public Vector3 get_absolute_route(float t){
		gizmosPosition = Mathf.Pow (1 - t, 3) * controlPoints [0].position +
		3 * Mathf.Pow (1 - t, 2) * t * controlPoints [1].position +
		3 * (1 - t) * Mathf.Pow (t, 2) * controlPoints [2].position +
		Mathf.Pow (t, 3) * controlPoints [3].position;
		return new Vector3 (gizmosPosition.x, gizmosPosition.y, 0.0f);
	}

	public void set_point(int idx, Vector3 pos){
		if ((0 <= idx) && (idx <= 3)) {
			// Moves the idx-th child, not controlPoints[idx]; the two match only when
			// controlPoints lists the children in order.
			transform.GetChild(idx).transform.localPosition = pos;
		} else {
			Debug.Log ("invalid input");
		}
	}

	public static Vector3 direct_get(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4, float t){
		Vector3 route = Mathf.Pow (1 - t, 3) * pos1 +
		3 * Mathf.Pow (1 - t, 2) * t * pos2 +
		3 * (1 - t) * Mathf.Pow (t, 2) * pos3 +
		Mathf.Pow (t, 3) * pos4;
		return new Vector3 (route.x, route.y, 0.0f);
	}
}
