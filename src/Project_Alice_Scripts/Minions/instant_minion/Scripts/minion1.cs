using UnityEngine;

public class minion1 : MonoBehaviour
{
    // variables that will be declared in the pool class
    public bool face_right;
    public Rigidbody2D rig;
    public float start_speed;
    public float drag;


    /// <summary>
    /// Launched horizontally at start_speed and destroyed after 0.67 s.
    /// </summary>
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        if (face_right)
        {
            rig.velocity = new Vector3(start_speed,0, 0);
        }
        else
        {
            rig.velocity = new Vector3(start_speed * -1, 0, 0);
        }

        Destroy(gameObject, 0.67f);
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // A constant force opposes the launch direction every physics step. It does not stop at
        // zero speed, so a large drag can reverse the motion before the object is destroyed.
        if (face_right)
        {
            rig.AddForce(new Vector2(-1 * drag, 0));
        }
        else
        { 
            rig.AddForce(new Vector2(1 * drag, 0));
        }
    }
}
