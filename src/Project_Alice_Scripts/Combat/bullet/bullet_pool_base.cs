/*
 * Pool of bullets kept as this object's children. Start deactivates all of them. pop_inactive
 * hands out the first inactive child without activating it, or null when none is left. push
 * deactivates a returned bullet only if it is a child of this pool.
 */
using UnityEngine;

public class bullet_pool_base : MonoBehaviour
{
    void Start()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
    public virtual GameObject pop_inactive()
    {
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                return child.gameObject;
            }
        }
        Debug.Log("there is no more bullet left here");
        return null;

    }
    public virtual void push(GameObject child)
    {
        if(child.transform.parent.gameObject != transform.gameObject)
        {
            Debug.Log("that is not our bullet");
            return;
        }
        child.SetActive(false);
    }
}
