/*
 * Drives the laser_ver2 on the first child: it turns the laser on when created or enabled, fires
 * it along shoot_dir every frame, and turns it off when disabled.
 */
using UnityEngine;

public class laser_shooter1 : MonoBehaviour {
	public Vector3 shoot_dir;
    private void OnEnable(){
		transform.GetChild(0).GetComponent<laser_ver2>().start_shooting();
    }
	void Update () {
		transform.GetChild(0).GetComponent<laser_ver2>().Fire(shoot_dir);
	} 
	private void OnDisable() {
		transform.GetChild(0).GetComponent<laser_ver2>().stop_shooting();
	}
    void Awake()
    {
		transform.GetChild(0).GetComponent<laser_ver2>().start_shooting();
		transform.GetChild(0).GetComponent<laser_ver2>().Fire(shoot_dir);
	}
}
