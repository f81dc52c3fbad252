using UnityEngine;

public class eye : MonoBehaviour
{
    private FSM manager;
    private Parameter parameter;
    // Start is called before the first frame update
    void Start()
    {
        // The eye must be a direct child of the FSM object; otherwise GetComponent yields null and
        // the next line throws.
        FSM new_FSM = transform.parent.GetComponent<FSM>();
        manager = new_FSM;
        parameter = new_FSM.parameter;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            parameter.target = col.gameObject.transform;
        }
    }

    /// <summary>
    /// Any collider tagged "player" leaving clears the target, even if it was not the one stored.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            parameter.target = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
