/*
 * Fills the four control points of a Route curve. p1 and p4 come from the start and end
 * transforms, and p2 and p3 are offsets from p1 and p4. Points are either relative to
 * starting_point or to move_target. execute lets this run as a command step, and setPoint swaps
 * the sources beforehand.
 */
using UnityEngine;

// c++ struct 的道理!
public class CurveInitializer : MonoBehaviour, command
{
    public Transform move_target;
    public bool start_point_as_000;
    
    // point0
    public Transform starting_point;
    // point1
    public scale_affected_vector p2_vec;
    // point2
    public scale_affected_vector p3_vec;
    // point3
    public Transform ending_point;

    public Route route_script;



    public void execute(){
        setUpInitialization();
    }


    // [0, 0.33, 0.66, 1]
    public void setUpInitialization(){
        Vector3 p1, p2, p3, p4;

        if(start_point_as_000){
            // Example: start (2,0), end (6,0), p2_vec (0,1) give p1 (0,0), p4 (4,0), p2 (0,1).
            p1 = Vector3.zero;
            p4 = ending_point.position - starting_point.position;
            p2 = p1 + p2_vec.get();
            p3 = p4 + p3_vec.get();

            route_script.set_point(0, p1);
            route_script.set_point(1, p2);
            route_script.set_point(2, p3);
            route_script.set_point(3, p4);
            
            return;
        }else{
            // In this mode both ends are stored as offsets from move_target's current position
            // rather than from starting_point.
            p1 = starting_point.position - move_target.position;
            p4 = ending_point.position - move_target.position;

            p2 = p1 + p2_vec.get();
            p3 = p4 + p3_vec.get();

            route_script.set_point(0, p1);
            route_script.set_point(1, p2);
            route_script.set_point(2, p3);
            route_script.set_point(3, p4);
        }
    }

    public void setPoint(int idx, Transform container){
        // Indices other than 0 to 3 change nothing.
        switch(idx){
            case 0: starting_point = container;
                break;
            case 1: p2_vec = container.GetComponent<scale_affected_vector>();
                break;
            case 2: p3_vec = container.GetComponent<scale_affected_vector>();
                break;
            case 3: ending_point = container;
                break;
        }
    }
}
