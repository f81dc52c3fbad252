/*
 * Four attack_with_dir implementations that report an attack direction from different sources: the
 * offset between two transforms, the sign of world x scale, a rigidbody's velocity, or an
 * explicitly assigned vector. Weak spots reject a zero direction, so the velocity and assigned
 * variants count only while nonzero.
 */
using UnityEngine;

public class attack_dir_relative : MonoBehaviour,attack_with_dir
{
    public Transform reference;
    public Transform end;
    void Start()
    {
        // Without an end transform, the direction runs from reference to this object.
        if(end == null) {
            end = transform;
        } 
    }

    public Vector2 get_attack_dir() {
        Vector3 dir = (end.position - reference.position);
        return new Vector2(dir.x, dir.y);
    }
}
public class attack_dir_scale : MonoBehaviour, attack_with_dir {
    public bool face_left_when_minus_1 = true;
    public Vector2 get_attack_dir() {
        if (face_left_when_minus_1){
            // A world x scale of exactly 0 takes the non-positive branch.
            if(transform.lossyScale.x > 0) {
                return Vector2.right;
            }
            else {
                return Vector2.left;
            }
        }
        else {
            if(transform.lossyScale.x > 0) {
                return Vector2.left;
            }
            else {
                return Vector2.right;
            }
        }
    }
}
public class attack_dir_vel : MonoBehaviour,attack_with_dir {
    public Rigidbody2D rig;
    void Start() {
        if(rig == null) {
            rig = GetComponent<Rigidbody2D>();
        }
    }
    public Vector2 get_attack_dir() {
        return rig.velocity;
    }
}
public class attack_dri_assigned : MonoBehaviour, attack_with_dir {
    /// <summary>
    /// Stays zero until assign_dir is called.
    /// </summary>
    Vector2 attack_dir_assigned = Vector3.zero;
    public void assign_dir(Vector2 dir) {
        attack_dir_assigned = dir;
    }

    public Vector2 get_attack_dir() {
        return attack_dir_assigned;
    }
}
