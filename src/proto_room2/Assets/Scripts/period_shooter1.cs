/*
 * Turns a laser on for shoot_time and off for the rest of each period, repeating while enabled;
 * for example, shoot_time 1 and period 3 give 1 s on and 2 s off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class period_shooter1: MonoBehaviour {
    public laser_ver2 script;
	public Vector3 shoot_dir;
	public float shoot_time;
	public float period;

	void OnEnable(){
		StartCoroutine (shoot_periodic ());
	}

	void OnDisable(){
		StopAllCoroutines ();
		script.stop_shooting ();
	}

	IEnumerator shoot_periodic(){
		while (true) {
			script.start_shooting ();
			script.Fire (shoot_dir);
			yield return new WaitForSeconds (shoot_time);
			script.stop_shooting ();
			yield return new WaitForSeconds (period - shoot_time);
		}

	}
}
