/*
 * Recalls placed minions with R. Each frame, find_retreivable_object rebuilds the list of
 * retrievable minions from every pool under pool_parent and picks the one whose direction from the
 * player best matches the mouse; show_retrieve_objct tints that minion. Tapping R recalls that one
 * minion, and holding R for retrieve_all_holding_time recalls every retrievable minion once per
 * press.
 */
using System.Collections.Generic;
using UnityEngine;

public class skill_retreive_minion : MonoBehaviour
{
    public GameObject pool_parent;
    public GameObject alice_center;
    public float retrieve_all_holding_time = 1f;
    private float last_holding_time;
    public bool retrieved = false;
    //存储当前所有可以被使用的点，在find_retreivable_objct时被刷新
    private List<GameObject> usable_objects = new List<GameObject>();
    //15种定义类似以上usable_minion是被选择
    private List<GameObject> selected_15 = new List<GameObject>();
    private List<GameObject> selected_30 = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // The player's first child is the center used for aiming.
        alice_center = alice_reference.instance.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        //list更新在func开始
        //找到opject，并且让它显示出状态
        show_retrieve_objct();
        if (Input.GetKeyDown(KeyCode.R))
        {
            retreiveOneMinion_byMousePosition();
            // The press time is stamped and retrieved is cleared, so the recall of all minions
            // fires once per press. For example, with a 1 second hold starting at t=5, it fires on
            // the first frame at or after t=6.
            last_holding_time = Time.time;
            retrieved = false;
        }
        if (Input.GetKey(KeyCode.R))
        {
            if (!retrieved && Time.time >= last_holding_time + retrieve_all_holding_time)
            {
                retrieved = true;
                retrieveAllMinion();
            }
        }
        //如果期间回收的minion已经到达了pool中，而仍然保持按下重置状态，判断不重复回收

    }
    private void retreiveOneMinion_byMousePosition()
    {
        GameObject minion = find_retreivable_object();
        if (minion == null)
        {
            return;
        }
        minion.GetComponent<static_minion_base>().retreive_this_minion();
    }
    public void retrieveAllMinion()
    {

        // The list is refreshed first, so minions that became retrievable this frame are included.
        get_all_active_minions(usable_objects);
        foreach (GameObject minion in usable_objects)
        {
            minion.GetComponent<static_minion_base>().retreive_this_minion();
        }
    }
    private void get_all_active_minions(List<GameObject> carrier)
    {
        carrier.Clear();
        foreach (Transform pool_t in pool_parent.transform)
        {
            // Each child of pool_parent must carry a static_minion_pool_base; only minions in its
            // minion_out with available_for_retreive set are gathered.
            foreach (GameObject minion_o in pool_t.GetComponent<static_minion_pool_base>().minion_out)
            {
                //如果这个东西的状态允许retreive
                if (minion_o.GetComponent<static_minion_base>().available_for_retreive == true)
                {
                    //累计成一堆车，下一步进行分析
                    carrier.Add(minion_o);
                }
            }
        }
    }
    private void show_retrieve_objct()
    {
        GameObject target_minion = find_retreivable_object();
        foreach (GameObject minion in usable_objects)
        {
            //给予高亮提示
            if ((minion == target_minion) && (minion.GetComponent<SpriteRenderer>().material.color != new Color(0.2f, 0.8f, 0.3f, 1f)))
            {
                minion.GetComponent<SpriteRenderer>().material.color = new Color(0.8f, 0.8f, 0.1f, 1f);
            }
        }
    }
    public GameObject find_retreivable_object()
    {
        get_all_active_minions(usable_objects);
        //usable_objects的更新在func一开始就写在这里了
        //[缓存更新部分]
        selected_15.Clear();
        selected_30.Clear();
        //获取mouse的位置
        Vector3 m_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_pos.z = 0f;
        //发现，player地点并不代表就是camera测试时候的角落
        Vector3 p_pos = alice_center.transform.position;
        float angle = 180f;
        GameObject proper = null;
        //开始计算
        int u_count = usable_objects.Count;
        for (int i = 0; i < u_count; i++)
        {
            float a = compute_angle(usable_objects[i].transform.position, p_pos, m_pos);//定义的global funciton
            if (a <= 30)
            {
                selected_30.Add(usable_objects[i]);
                if (a <= 15)
                {
                    selected_15.Add(usable_objects[i]);
                }
            }
            if (angle > a)
            {
                angle = a;
                proper = usable_objects[i];
            }
        }
        int s_count_30 = selected_30.Count;
        int s_count_15 = selected_15.Count;
        //第一种情况：没有东西可选
        if (s_count_30 == 0)
        {
            return null;
        }
        // Selection order: a single candidate within 30 wins; otherwise a single one within 15;
        // with two or more within 15, the one nearest the mouse wins; with several within 30 and
        // none within 15, the smallest angle wins. For example, minions at 20 and 25 degrees give
        // the one at 20.
        if (s_count_30 == 1)
        {
            //本身只有一个选择
            return selected_30[0];
        }
        if (s_count_15 == 1)
        {
            //本身只有一个选择
            return selected_15[0];
        }
        if (s_count_15 >= 2)
        {
            //至少有两个，寻找最近的
            float min_magnitude = 9999f;
            int id = 0;
            for (int i = 0; i < selected_15.Count; i++)
            {
                // This distance is three-dimensional, so a minion's z offset counts, unlike
                // skill_use_minion, which measures only x and y.
                float dis = (m_pos - selected_15[i].transform.position).magnitude;
                if (dis < min_magnitude)
                {
                    min_magnitude = dis;
                    id = i;
                }
            }
            return selected_15[id];
        }
        return proper;
    }

    /// <summary>
    /// Angle at the player between the minion and the mouse, with z dropped; for example, a minion
    /// straight to the right and the mouse straight up give 90.
    /// </summary>
    private float compute_angle(Vector3 minion, Vector3 player, Vector3 mouse)
    {
        minion.z = 0f;
        player.z = 0f;
        mouse.z = 0f;
        //mouse在游戏中抓投入的是在xy二维空间下事情的
        //使用向量方向公式计算角度
        return Vector3.Angle((minion - player), (mouse - player));
    }
}
