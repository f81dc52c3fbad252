/*
 * Scene-wide singleton holding static helpers: a lazily found instance, a shared random generator,
 * player lookups, vector-to-angle conversions, distances, world-to-UI projection and a global
 * interaction lock. The lock is a static counter. Callers that take it with addInteractLock must
 * release it with removeInteractLock, and availableForInteract is true only when the count is
 * zero.
 */
using UnityEngine;
using System;

public class world_reference : MonoBehaviour
{
    static System.Random num_generator;
    static world_reference _instance;
    public static GameObject instance {
        get {
            // An access before Awake finds the scene's world_reference and creates the random
            // generator.
            if (_instance == null) {
                _instance = FindObjectOfType<world_reference>();
                _instance.Initialize();
            }
            return _instance.gameObject;
        }
    }
    public GlobalEffectManager globalEffectManager;
    public static int interact_lock;

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake() {
        if (_instance == null) {
            _instance = FindObjectOfType<world_reference>();
            _instance.Initialize();
            
        }
        else if (_instance != this) {
            Destroy(gameObject);
        }
        
    }
    void Initialize() {
        num_generator = new System.Random();
    }
    public static int getRandomInt(){
        // Requires Initialize to have run, through Awake or instance, because that creates
        // num_generator.
        return num_generator.Next();
    }

    public static Vector3 get_player_pos() {
        return alice_reference.instance.transform.GetChild(0).position;
    }

    public static GameObject get_player() {
        return alice_reference.instance;
    }

    /// <summary>
    /// For leftward motion, the angle is measured from the left axis with its sign reversed: (1,1)
    /// gives 45 degrees and (-1,1) gives -45. A zero x gives 90 when y is positive and -90
    /// otherwise, and a false flag gives identity.
    /// </summary>
    public static Quaternion get_rotation_by_vel(Vector2 speed, bool flip_by_speed_done) {
        if (flip_by_speed_done) {
            Vector2 normalized_speed = speed.normalized;
            if (speed.x == 0) {
                if (speed.y > 0) {
                    return Quaternion.Euler(0,0,90);
                }else {
                    return Quaternion.Euler(0,0,-90);
                }
            }
            else if (speed.x > 0) {
                float angle = Vector2.Angle(Vector2.right ,speed);
                if (speed.y > 0) {
                    return Quaternion.Euler(0,0,angle);
                }else {
                    return Quaternion.Euler(0,0,-1 * angle);
                }
            } 
            else {
                float angle = Vector2.Angle(Vector2.left, speed);
                if (speed.y > 0) {
                    return Quaternion.Euler(0,0,-1 * angle);
                }else {
                    return Quaternion.Euler(0,0,angle);
                }
            }
        }
        return Quaternion.identity;
    }

    public static float get_angle_by_vec(Vector2 dir) {
        // Returns the counterclockwise angle from +x in [0,360): (1,1) gives 45, (0,-1) gives 270
        // and (-1,0) gives 180.
        if (dir.y > 0) {
            return Vector2.Angle(Vector2.right, dir);
        }
        else if (dir.y == 0) {
            return (dir.x > 0)? 0: 180;
        }
        else {
            return 360 - Vector2.Angle(Vector2.right, dir);
        }
    }
    public static Vector3 get_mouse_position() {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Set to z 0 so it compares directly with 2D positions.
        pos.z = 0;
        return pos;
    }
    public static float dis_of_two(Vector3 object1, Vector3 object2)
    {
        // Distance in the xy plane only; z is ignored.
        object1.z = 0;
        object2.z = 0;
        return (object1-object2).magnitude;
    }
    public static float dis_of_x(Vector3 target_object, Vector3 reference_object) {
        // Always non-negative; offset_of_x keeps the sign.
        return Mathf.Abs(target_object.x - reference_object.x);
    }
    public static float offset_of_x(Vector3 target_object, Vector3 reference_object) {
        return (target_object.x - reference_object.x);
    }
    public static Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 movePos;
        //Convert the screenpoint to ui rectangle local point
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
        //Convert the local point to world point
        return parentCanvas.transform.TransformPoint(movePos);
    }
    public void displayEffect(string effect_name){
        globalEffectManager.displayEffect(effect_name);
    }

    public static void addInteractLock() {
        interact_lock ++;
    }
    public static void removeInteractLock() {
        interact_lock --;
    }

    public static bool availableForInteract() {
        Debug.LogFormat("current lock is {0}", interact_lock);
        return interact_lock == 0;
    }
}
