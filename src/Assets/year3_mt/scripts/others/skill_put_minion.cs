/*
 * On each press of E, asks the current pool's skill_use for a minion; it logs when none comes
 * back, or when skill_pack has not assigned a pool yet.
 */
using UnityEngine;

public class skill_put_minion : MonoBehaviour
{
    //获取对象池
    public GameObject pool;

    void Update()
    {

        bool put = Input.GetKeyDown(KeyCode.E);
        if (put)
        {
            if (pool != null)
            {
                if (pool.GetComponent<skill_use>().pop_minion() == null)
                {
                    Debug.Log("pool emptied");
                    return;
                }

            }
            else
            {
                Debug.Log("skill is still locked");
            }
            return;
        }
    }

}
