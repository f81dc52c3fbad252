using UnityEngine;

/// <summary>
/// Faces a direction by mirroring localScale x and rotating along the velocity.
/// </summary>
public class RotateBySpeed : MonoBehaviour
{
    public Vector3 face_right_scale;

    private Vector3 face_left_scale;

    public bool auto_assign; // if true, auto assign face_left and face_right scale

    public Rigidbody2D rig;

    // Start is called before the first frame update
    void Start()
    {
        // auto_assign takes the current scale as facing right. Otherwise the inspector value is
        // used. Left is the mirror in x, for example (2,1,1) gives (-2,1,1).
        if(auto_assign){
            face_right_scale = transform.localScale;
            face_left_scale = new Vector3(-1 * face_right_scale.x, face_right_scale.y, face_right_scale.z);
        }else{
            face_left_scale = new Vector3(-1 * face_right_scale.x, face_right_scale.y, face_right_scale.z);
        }
    }

    // some scripts place this line below start and have other scripts get this script in their start as the reference
    public void manualInitialize(){
        // Same setup as Start, for callers that need the scales before Start has run.
        if(auto_assign){
            face_right_scale = transform.localScale;
            face_left_scale = new Vector3(-1 * face_right_scale.x, face_right_scale.y, face_right_scale.z);
        }else{
            face_left_scale = new Vector3(-1 * face_right_scale.x, face_right_scale.y, face_right_scale.z);
        }

    }

    // rotate_instant 可以直接操縱自己
    public void rotateBySpeed(Vector2 speed){
        Flip_by_speed(speed);
        RotateBySpeed_incomplete(speed);
    }

    // 作用在rig上的時候 使用此
    public void rotateBySpeed(){
        if(rig != null){
            // Uses rig's current velocity. Without rig, this only logs.
            rotateBySpeed(rig.velocity);
        }else{
            Debug.Log("Hey you haven't assigned the rigidBody yet");
        }
    }

    void Flip_by_speed(Vector2 speed){
        // Zero x counts as facing right.
        transform.localScale = speed.x >= 0 ? face_right_scale : face_left_scale; 
    }

    void RotateBySpeed_incomplete(Vector2 speed){
        transform.rotation = world_reference.get_rotation_by_vel(speed, true);
    }



}
