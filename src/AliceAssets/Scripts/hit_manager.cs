/*
 * Singleton that listens for bullet hits. When the hit object is tagged enemy, it passes the
 * bullet's MP_recharge to the MP bar.
 */
using UnityEngine;

public class hit_manager : MonoBehaviour {
	public static hit_manager instance;

	public MP_bar MP_script;

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void hit_listen(GameObject bullet, GameObject hit_object){
		if (hit_object.tag == "enemy") {
			add_MP (bullet.GetComponent<player_attack_base> ().MP_recharge);
		}
	}

	private void add_MP(float amount){
		MP_script.add_MP (amount);
	}
}
