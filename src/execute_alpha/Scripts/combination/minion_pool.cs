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

        GameObject stack = null;
        foreach(Transform child in transform){

            if(child.parent != transform)
                continue;

            if(child.gameObject.activeSelf == false){
                stack = child.gameObject;
                stack.SetActive(true);
                break;
            }
        }

        if(stack == null){
            Debug.Log("minion is not found");
            return null;
        }

        return stack;
    }

    public void push_minion(GameObject minion){
        minion.SetActive(false);
        
    }

}
