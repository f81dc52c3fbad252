/*
 * Gives the world-space offset from the parent to this object, so the vector scales and turns with
 * the parent; it needs a parent and can draw itself as a gizmo line.
 */
using UnityEngine;

/*
 * 这个脚本挂载在专门用来标记力矩的gameobject中，作为transform的charger
 */
public class scale_affected_vector :MonoBehaviour
{
    private void OnDrawGizmos()
    {
        if (show)
        {
            Gizmos.DrawLine(transform.position,transform.parent.position);
        }
    }
    public Vector3 get()
    {
        return transform.position - transform.parent.position;
    }
    public bool show;//是否描绘该线段
}
