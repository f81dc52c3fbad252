/*
 * Each frame, draws a four-point line from this object to a center transform, with two inner
 * points placed at set fractions of the way.
 */
using UnityEngine;


using alice;


public class minion_string : MonoBehaviour
{
    public bool follow_alice=true;
    Transform center;
    LineRenderer string_renderer;
    public float first_point;
    public float second_point;
    public Transform other_center;
    void Start()
    {
        // When following, the center is the first child of the shared alice_reference instance;
        // otherwise it is the transform set in the inspector.
        if (follow_alice)
        {
            center = alice_reference.instance.transform.GetChild(0);
        }
        else
        {
            center = other_center;
        }

        string_renderer = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dir = center.position - transform.position;
        // E.g. a first_point of 0.25 puts the second vertex a quarter of the way to the center.
        Vector3 pos1 = transform.position + dir * first_point;
        Vector3 pos2 = transform.position + dir * second_point;
        string_renderer.SetPosition(0, transform.position);
        string_renderer.SetPosition(1, pos1);
        string_renderer.SetPosition(2, pos2);
        string_renderer.SetPosition(3, center.position);
    }
}
