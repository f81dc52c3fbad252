/*
 * Survives scene loads and, on Release, detaches every child to the scene root.
 */
using UnityEngine;

public class save_package : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Release()
    {
        while (transform.childCount > 0)
        {
            transform.GetChild(0).parent = null;
        }
    }
}
