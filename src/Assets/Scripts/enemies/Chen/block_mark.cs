/*
 * Mirrors the object by the sign of its x scale: positive when facing left, negative otherwise,
 * keeping the magnitude and the y and z scales.
 */
using UnityEngine;

public class block_mark : MonoBehaviour
{
    public void flip_sub(bool left)
    {

        if (left)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-1.0f * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }


}
