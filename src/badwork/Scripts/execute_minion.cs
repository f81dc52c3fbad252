/*
 * Sets up a minion's two-leg attack path and starts it. set_attack_route1 moves the minion to
 * start_pos and fills four points in each of two Route objects under route_planner1, all relative
 * to the start. start_moving plays the attack animation and launches the planner's coroutine.
 */
using UnityEngine;

public class execute_minion : MonoBehaviour
{
    public GameObject minion;
    public Transform route_planner1;
    public float close_mul;
    public float far_mul;

    public bool occupied;
    // Start is called before the first frame update
    void Start()
    {
        // setting random name for debugging purpose
        minion.name = minion.name + world_reference.getRandomInt().ToString();
    }

    public void set_attack_route1(Vector3 start_pos, Vector3 hit_pos, Vector3 start_vel){

        Route route1 = route_planner1.GetChild(0).GetChild(0).gameObject.GetComponent<Route>();
        Route route2 = route_planner1.GetChild(1).GetChild(0).gameObject.GetComponent<Route>();

        minion.transform.position = start_pos;
        // Example: start (0,0), hit (4,0), velocity (0,1), close_mul 1 and far_mul 2 give route1
        // (0,0),(0,1),(4,2),(4,0). route2 gets (0,0),(0,-2),(-4,-1),(-4,0), ending at minus
        // relative_hitpos.
        Vector3 relative_hitpos = hit_pos - start_pos;
        start_vel = start_vel.normalized;
        route1.set_point(0, Vector3.zero);
        route1.set_point(1, start_vel * close_mul);
        route1.set_point(2, relative_hitpos + start_vel * far_mul);
        route1.set_point(3, relative_hitpos);

        route2.set_point(0, Vector3.zero);
        route2.set_point(1, start_vel * far_mul *-1);
        route2.set_point(2, relative_hitpos * -1f + start_vel * close_mul *-1);
        route2.set_point(3, relative_hitpos *-1);
    }

    public void start_moving(){

        minion.GetComponent<Animator>().Play("Base Layer.attack");
        route_planner1.GetComponent<coroutine_root>().start_coroutine();
    }
}
