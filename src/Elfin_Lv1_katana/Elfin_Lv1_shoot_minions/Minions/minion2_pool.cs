/*
 * Pools minion objects as children of this object: Awake deactivates every active descendant
 * except those named "minion2_pool" or "string", pop_minion reactivates and returns the first
 * inactive one, and push_minion deactivates a minion to return it.
 */
using UnityEngine;

 

public class minion2_pool : MonoBehaviour , MinionPool_interface
{
     public  float move_time=0.7f;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    void Awake()
    {   
        // The results include this object's own transform, which is spared only by its name.
        foreach (Transform transform in GetComponentsInChildren<Transform>())
        {
            if (!(transform.gameObject.name== "minion2_pool"||transform.gameObject.name== "string"))
            {
                transform.gameObject.SetActive(false);
            }
        }
	}

    public GameObject pop_minion(){
        // Inactive objects must be included because pooled minions sit inactive.
        var  transfros      =GetComponentsInChildren<Transform>(true);  //true includes inactive transforms
        GameObject m1=null;
        foreach (Transform transform in transfros)
        {
            if (!(transform.gameObject.name== "minion2_pool"||transform.gameObject.name== "string"))
            {
                if(!transform.gameObject.activeSelf)
                {
                    m1=transform.gameObject;
                    m1.SetActive(true);
                    break;
                }
            }
        }
        // When every minion is active, the miss is logged and null is returned.
        if(m1==null){
            Debug.Log("minion2 is not found");
            return null;
        }
        return m1;
    }

    public void push_minion(GameObject minion){
        minion.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
