/*
 * Sits on a skill's pool object and forwards pop_minion to the static_minion_pool_base on pool,
 * returning its result; skill_put_minion treats null as an empty pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class skill_use : MonoBehaviour
{
    public GameObject pool;

    public GameObject pop_minion()
    {
        return pool.GetComponent<static_minion_pool_base>().pop_minion();/*此方法的好处是，如果想要拓展skill的机制（比如换技能），可以在这个周期中填写完成如何换技能的
                                                         * 信号处理，智能化替换技能，
                                                         * 按键捕获获取功能在getmouseposition上。\
                                                         * 
                                                        */
    }
}
