/*
 * Fires minion_num pooled minions from this object's position toward the side of alice that the
 * mouse is on, at most once per fire_interval. sqawn pops the minions, places them, sets their
 * facing scale and starts a coroutine for each; each coroutine fans its minion out for 0.2 s,
 * sends it straight sideways for 1 s and then pushes it back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 
public class shoot_minion : MonoBehaviour
{
    public int minion_num=2;
    public float fire_interval = 0.67f;
    public GameObject Minion2_pool;       
    public minion2_pool pool_script;
    public GameObject alice;
    public List<GameObject> minions;
    public  float speed;
    
    private float next_fire;
    // Start is called before the first frame update
    void Start()
    {
        // pool_script is replaced with the component found on Minion2_pool, whatever was assigned
        // before.
        pool_script=Minion2_pool.GetComponent<minion2_pool>();
        // Because the check in sqawn is strict, a call in the same frame as Start does not fire.
        next_fire=Time.time;
    }

    public void sqawn(){
        // Calls arriving before next_fire do nothing.
        if(Time.time>next_fire){
            for (int i = 0; i < minion_num; i++)
            {
                // Null results are still added so index i matches the minion's slot and spread;
                // the loops below skip them.
                minions.Add(pool_script.pop_minion());
               
            }
            // detect which side of the alice
            if( Camera.main.ScreenToWorldPoint(Input.mousePosition).x >alice.transform.position.x ){
                    for (int i = 0; i < minion_num; i++)
                {
                    if(minions[i]==null) continue;
                    minions[i].transform.position=this.transform.position;
                    minions[i].transform.localScale=new Vector3(3f,3f,3f);
                    StartCoroutine(minion_movement(minions[i],i,false));
                }
            }
            else{
                for (int i = 0; i < minion_num; i++)
                {
                if(minions[i]==null) continue;
                minions[i].transform.position=this.transform.position;
                minions[i].transform.localScale=new Vector3(-3f,3f,3f);
                StartCoroutine(minion_movement(minions[i],i,true));
                }
            
            }
            
            // Clearing keeps the list holding only the current volley, so the index loops above
            // line up.
            minions.Clear();
            // E.g. with fire_interval 0.67, the next volley can fire only after 0.67 s.
            next_fire=fire_interval+Time.time;
        }
    }

    IEnumerator minion_movement(GameObject minion ,int minion_idx ,bool is_left ){

        if(is_left)
        {
            // The vertical spread uses integer division: with 2 minions the offsets are -1 and 0,
            // with 3 they are -1, 0 and 1. The initial x step runs opposite to the final
            // direction.
            minion.GetComponent<Rigidbody2D>().velocity=new  Vector3(1f,minion_idx - (minion_num / 2))*speed;
            yield return new WaitForSeconds(0.2f);
            minion.GetComponent<Rigidbody2D>().velocity=Vector3.left*speed;
            // Total flight is about 1.2 s before the minion goes back to the pool.
            yield return new WaitForSeconds(1);
            //detrectivate
            pool_script.push_minion(minion);
        }
        else{
            minion.GetComponent<Rigidbody2D>().velocity=new  Vector3(-1f, minion_idx - (minion_num / 2))*speed;
            yield return new WaitForSeconds(0.2f);
            minion.GetComponent<Rigidbody2D>().velocity=Vector3.right*speed;
            yield return new WaitForSeconds(1);
            //detrectivate
            pool_script.push_minion(minion);
        }

    }
 
 
    // Update is called once per frame
    void Update()
    {
        
    }
}
