/*
 * Lets a placed minion pick objects up. While the state manager reports putting, any trigger
 * contact with a pick-tagged object carrying minion_pickable calls its PickUp_Event. checkPickUp
 * does the same on demand for every collider a box cast at the minion reports, without tag or
 * state checks. Get_PickupMountingPoint returns the transform set in the inspector for the held
 * object.
 */
using UnityEngine;

public class pickUp_helper : MonoBehaviour
{
    public pos_minion_states_manager state_manager;
    public Transform Pickup_mountingPoint; // where to put the target gameobject
    public Vector2 pickupBox;
    void Awake()
    {
        // Falls back to a manager on the same object when none was assigned in the inspector.
        if (state_manager == null)
        {
            state_manager = GetComponent<pos_minion_states_manager>();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(state_manager.current_state == pos_minion_states_manager.pick_state.putting)
        {
            if (other.gameObject.tag == "pick")
            {
                minion_pickable pickable = other.GetComponent<minion_pickable>();
                if (pickable != null)
                {
                    pickable.PickUp_Event(state_manager);
                }
            }
        }

    }
    public void checkPickUp()
    {
        
        Vector2 castPos;
        castPos.x = getMinionCenter().x;
        castPos.y = getMinionCenter().y;

        // Perform a BoxCast to find colliders within the box
        RaycastHit2D[] raycastHit2Ds = Physics2D.BoxCastAll(castPos, pickupBox, 0, Vector2.zero);
        foreach (RaycastHit2D hit in raycastHit2Ds)
        {
            minion_pickable pickable = hit.collider.gameObject.GetComponent<minion_pickable>();
            if (pickable != null)
            {
                pickable.PickUp_Event(state_manager);
            }


        }
    }
    public Vector3 getMinionCenter()
    {
        return transform.position;
    }
    public Transform Get_PickupMountingPoint()
    {
        return Pickup_mountingPoint;
    }
}
