/*
 * Object pool whose contents are this object's children at Start. pop activates and hands out the
 * first stored object, and push deactivates an object and stores it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class pool : MonoBehaviour {
	public List<GameObject> pool_contents;

	// Use this for initialization
	void Start () {
		pool_contents = new List<GameObject>();

		foreach (Transform child in transform) {
			pool_contents.Add(child.gameObject);
		}
	}
	
	public virtual GameObject pop () {
		// Takes from the front of the list; an empty pool returns null instead of creating an
		// object, so callers must check.
		if (pool_contents.Count > 0) {
			GameObject result = pool_contents[0];
			result.SetActive (true);
			pool_contents.RemoveAt (0);
			return result;
		} else {
			return null;
		}
	}

	bool checkItem_belongTo_pool(GameObject pushed_content){
		// Only direct children are taken back; anything else is logged and not stored.
		if (pushed_content.transform.parent != transform){
			Debug.LogFormat ("It seems that you are pushing something not belonged to this pool {0}", gameObject.name);
			return false;
		} else {
			return true;
		}
	}

	public virtual void push (GameObject pushed_content){
		if (checkItem_belongTo_pool(pushed_content)){
			pool_contents.Add (pushed_content);
			pushed_content.SetActive (false);
		}
	}
}
