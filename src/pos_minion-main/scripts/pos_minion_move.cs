/*
 * Picks which of three pool minions the player is aiming at with the mouse. Awake collects the
 * minion objects. find_pos_minion measures, at the player, the angle between each active minion
 * and the mouse and leaves the per-minion result in avail. The shared field i serves as the loop
 * counter in both.
 */
using UnityEngine;
public class pos_minion_move : MonoBehaviour
{
    public GameObject m_pos_minion_pool;
    GameObject[] minions = new GameObject[3];
    float[] angel = new float[3];
    public bool[] avail = new bool[3];
    int i;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake(){

        // The search includes inactive children and the pool object itself; each object not named
        // minion_pool fills the next slot, so exactly three others must exist or the array index
        // overflows.
        foreach (var t in m_pos_minion_pool.GetComponentsInChildren<Transform>(true)){
            if(t.gameObject.name != "minion_pool"){
                minions[i] = t.gameObject;
                i++;
            }
        }
    }

    float compute_angle(Vector3 minion, Vector3 player, Vector3 mouse){
        Vector3 v1 = minion - player;
        Vector3 v2 = mouse - player;
        return (Vector3.Angle(v1, v2));

    }

    public GameObject find_pos_minion(){
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;
        Vector3 PlayerPos = transform.position;
        int count_avail = 0, count_allow = 0;

        for(i = 0; i < 3; i++){
            if(minions[i].activeSelf){
                avail[i] = true;
                angel[i] = compute_angle(minions[i].transform.position, PlayerPos, mousePosition);
                // Within 30 degrees a minion is available; within 15 degrees it also counts as
                // allowed.
                if(angel[i] <= 30f){
                    count_avail++;
                    if(angel[i] <= 15f) count_allow++;
                }else{
                    avail[i] = false;
                }
            }
            else{
                avail[i] = false;
            }
        }

        if(count_avail == 0) return null;

        if(count_avail == 1){
            for(i = 0; i < 3; i++) if(avail[i]) return minions[i];
        }
        else {// count_avail == 2 or 3


            // With at most one allowed, the smallest angle wins; 40 exceeds any available angle,
            // so the first available minion always replaces the start value.
            if(count_allow <= 1){// choose the best allowable
                
                int sel = 0;
                float best_angel = 40f;

                for(i = 0; i < 3; i++){
                    if(avail[i] && angel[i] < best_angel){
                        best_angel = angel[i];
                        sel = i;
                    }
                }
                return minions[sel];
            }
            else if(count_allow >= 2){// choose the best nearest

                // With two or more allowed, the available minion nearest the mouse wins, even one
                // between 15 and 30 degrees, e.g. angles 10, 12, 25 at distances 3, 2, 1 pick the
                // third.
                int sel = 0;
                float best_distance = 9999f;

                for(i = 0; i < 3; i++){
                    if(avail[i]){
                        if((mousePosition - minions[i].transform.position).magnitude < best_distance){
                            best_distance = (mousePosition - minions[i].transform.position).magnitude;
                            sel = i;
                        }
                    }
                }

                return minions[sel];
            }
                
        }

        return null;
        /*
        take self pos as origin
        change current mouse pos
        for each avail
            for each inside 30deg
                inside 15deg is allowable
        
        */  

    }

    void check(){
        if(Input.GetKeyDown(KeyCode.Space)){
            find_pos_minion();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
