/*
 * On each physics step, forces the body to wanted_vel and turns it to face that direction using
 * get_angle_by_vec. It also restores the absolute scale captured in Start, which undoes any
 * negative (mirrored) scale applied elsewhere.
 */
using UnityEngine;

public class testMoveRotation : MonoBehaviour
{
    Rigidbody2D rig;

    Vector3 original_scale ;
    public Vector2 wanted_vel;
    private void FixedUpdate() {
        rig.velocity = wanted_vel;
        float angle = world_reference.get_angle_by_vec(wanted_vel);
        rig.MoveRotation(angle);

        transform.localScale = original_scale;
    }
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        Vector3 self_scale = transform.localScale;
        original_scale = new Vector3(Mathf.Abs(self_scale.x), Mathf.Abs(self_scale.y), Mathf.Abs(self_scale.z));
        Debug.Log(self_scale);
    }

    
}
