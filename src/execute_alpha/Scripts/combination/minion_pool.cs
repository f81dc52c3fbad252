/*
 * Pools its direct child minions. Awake deactivates them all. pop_minion activates and returns the
 * first inactive one, or returns null when all are in use. push_minion gives one back by
 * deactivating it.
 */
using UnityEngine;

public class minion_pool : MonoBehaviour
{
    void Awake(){

        foreach(Transform child in transform){

            if(child.parent != transform)
                continue;

            child.gameObject.SetActive(false);
        }
    }

    public GameObject pop_minion(){

        GameObject popped = null;
        foreach(Transform child in transform){

            if(child.parent != transform)
                continue;

            if(child.gameObject.activeSelf == false){
                popped = child.gameObject;
                popped.SetActive(true);
                break;
            }
        }

        if(popped == null){
            Debug.Log("minion is not found");
            return null;
        }

        return popped;
    }

    public void push_minion(GameObject minion){
        // The minion is only deactivated, not reparented, so it must already be a child of this
        // pool for pop_minion to find it again.
        minion.SetActive(false);
        
    }

}
