/*
 * Passes point edits and route queries on to a Route component; set_points fills control points 0
 * to 3 in order.
 */
using UnityEngine;

public class route_set : MonoBehaviour
{
    public Route route_scripts;
    public void set_points(Vector3 pos1,Vector3 pos2 ,Vector3 pos3,Vector3 pos4)
    {
        route_scripts.set_point(0, pos1);
        route_scripts.set_point(1, pos2);
        route_scripts.set_point(2, pos3);
        route_scripts.set_point(3, pos4);
    }
    public void set_point(int idx, Vector3 pos)
    {
        route_scripts.set_point(idx, pos);
    }
    public Vector3 get_route(float y)
    {
        return (route_scripts.get_route(y));
    }
}
