using System.Collections.Generic;
using UnityEngine;

public class minion_move_by_curve : MonoBehaviour
{
    // how to use:
    // make sure that each route's name is exactly "route", which has a child "point" has both scale_affectored "point" and normal "point"
    // route req's at least 3 scale_affection points since it's doing scale stuff, this means you need at least 5 points to make
    // a curve route.
    // 1. make sure the children of curve_control_set and Vector_scale_control_set are arranged such that they are in a clockwise order(in unity hierarchy).
    // 2. dub the 1st child of Vector_scale_control_set to be "scale_reference" for the scale_affected points to reference from.
    // 3. arrange all the points in Vector_scale_control_set and Curve_control_set in order, i.e. the scaled dummy points will be inserted into normal points
    // => as in Curve route 2 points:                   (0, scale1 , scale2, 1)**inserted versus normal points: (0, 1, 3)
    // => as in Curve traget_pos 3 points: (0, (scale1, scale2)`, scale3, (1, 0)`, scale4, 1)**inserted versus normal points: (0, 1, 3)
    //         * points contained in a pair of _ stands for contents belong to the same curve/scale child
    // 4. set each curve related with their respective Vector_scale(refer to scale tutorial) object



    public List<Transform> Curve_coroutine_helper;

    public List<Transform> Vector_helper;
    public List<Vector3> Target_waypoints;

    public coroutine_root coroutine_helper;

    public GameObject attacker;
    public Transform starting_point;
    public GameObject scaled_point;

    void Start(){
        attacker.name += world_reference.getRandomInt().ToString();
    }

    /// <summary>
    /// Back at starting_point and hidden until the next attack.
    /// </summary>
    public void reset(){
        attacker.transform.position = starting_point.position;
        attacker.SetActive(false);
    }

    /// <summary>
    /// Curve i uses waypoints i and i+1, so Target_waypoints needs Curve_coroutine_helper.Count + 1
    /// entries; each Vector_helper[i] needs two children.
    /// </summary>
    public void setWaypoints(List<Vector3> new_waypoints){

        Target_waypoints = new_waypoints;

        for(int i = 0; i < Curve_coroutine_helper.Count; i++){

            

            Vector3 first_curve_magnitude_1 = Vector_helper[i].GetChild(0).gameObject.GetComponent<scale_affected_vector>().get();
            Vector3 first_curve_magnitude_2 = Vector_helper[i].GetChild(1).gameObject.GetComponent<scale_affected_vector>().get();

            // The segment offset; for example, waypoints (0,0,0) and (2.5,0.5,0) give (2.5,0.5,0).
            Vector3 target_pos = Target_waypoints[i+1] - Target_waypoints[i];

            // The first control point is magnitude_1 from the segment start, the second sits
            // magnitude_2 before the end. For example, m1 (1,0), m2 (1,0) and target (3,0) give
            // (1,0), (2,0), (3,0).
            Curve_coroutine_helper[i].gameObject.GetComponent<coroutine_moveWithCurve>()
            .set_point_relative(first_curve_magnitude_1, target_pos - first_curve_magnitude_2, target_pos);
        }
    }

    public void attack(){

        coroutine_helper.execute();
    }

    /// <summary>
    /// Only scaled_point's x scale flips between 1 and -1.
    /// </summary>
    public void flipAttacker(bool to_right){
        if(to_right){
            scaled_point.transform.localScale = new Vector3(1, 1, 1);
        }else{
            scaled_point.transform.localScale = new Vector3(-1, 1, 1);
        }
    }


    public void stop(){
        coroutine_helper.stop();
    }

    public bool getOccupied(){
        return coroutine_helper.getOccupied();
    }
}
