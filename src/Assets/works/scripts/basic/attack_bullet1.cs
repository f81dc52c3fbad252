/*
 * Hands out bullets from a pool of child objects: Find_bullet1 reactivates the first inactive
 * child, and fire launches it with bullet1.move_straight_line from this object's position.
 */
using UnityEngine;

// this script spawn bullet1

public class attack_bullet1 : MonoBehaviour {

    public GameObject bullet1_pool;
    private bullet1 bullet_script;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    GameObject Find_bullet1(){

        // Passing true includes inactive children, which are the free bullets. The pool root
        // itself is also returned, and it is skipped by its name.
        foreach(Transform child in bullet1_pool.GetComponentsInChildren<Transform>(true)){

            if (child.gameObject.name == "bullet1_pool")
                continue;

            if(child.gameObject.activeSelf == false){
                child.gameObject.SetActive(true);
                return child.gameObject;
            }
        }

        Debug.Log("bullet1_pool empty");
        return null;
    }

    void fire(){

        Vector3 vel = new Vector3(0, 0, 0);
        Find_bullet1()?.GetComponent<bullet1>().move_straight_line(transform.position,
                        vel, 2f, 5);
    }
}
