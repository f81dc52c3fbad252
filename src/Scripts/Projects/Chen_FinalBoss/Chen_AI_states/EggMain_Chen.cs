/*
 * Points the flight curve's control point 3 at the target, then starts the flight.
 */
using UnityEngine;

public class EggMain_Chen : MonoBehaviour
{
    public coroutine_root flying_trajactory;
    
    public CurveInitializer curve_initializer;

    public void start_shooting(Transform endPoint) {
        curve_initializer.setPoint(3, endPoint);
        flying_trajactory.start_coroutine();
    }
}
