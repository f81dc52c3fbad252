/*
 * Lets the player use a placed minion with Space. Each frame, Update gathers the usable minions
 * and picks the one whose direction from the player best matches the mouse. It tints that minion
 * green and every other placed minion clear, and on Space calls use_minion on it. The list is
 * shared: show_usable_objct refills it with all placed minions, so the target must be chosen
 * before that method runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class skill_use_minion : MonoBehaviour
{
    public GameObject pool_parent;
    //存储当前所有可以被使用的点，在find_usable_objct时被刷新
    public GameObject alice_center;
    private List<GameObject> usable_objects = new List<GameObject>();
    //15种定义类似以上usable_minion是被选择
    private List<GameObject> selected_15 = new List<GameObject>();
    private List<GameObject> selected_30 = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        alice_center = alice_reference.instance.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        get_all_usable_minions(usable_objects);
        GameObject target_minion = find_usable_object();
        show_usable_objct(target_minion);

        //点击可以冲刺行动。
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (target_minion == null)
            {
                Debug.Log("no minion found");
                return;
            }
            target_minion.GetComponent<static_minion_base>().use_minion();
        }
    }
    private void get_all_usable_minions(List<GameObject> carrier)
    {
        //每次参加前先清空集合
        carrier.Clear();
        foreach (Transform pool_t in pool_parent.transform)
        {
            foreach (GameObject minion_o in pool_t.GetComponent<static_minion_pool_base>().minion_out)
            {
                // pos_minion entries are left out while the player's state is switching, and
                // laser_minion entries are always left out.
                var alice_state = alice_reference.instance.GetComponent<alice.FSM>().currentState_name;
                //如果这个东西的状态允许use
                if (minion_o.GetComponent<static_minion_base>().available_for_use == true)
                {
                    //如果是靠近召唤伞的时候
                    if (minion_o.tag == "pos_minion")
                    {
                        if (alice_state == alice.StateType.switching)
                        {
                            continue;
                        }
                    }
                    if (minion_o.tag == "laser_minion")
                    {
                        continue;
                    }
                    //累计成一堆车，下一步进行分析
                    carrier.Add(minion_o);

                }
            }
        }
    }
    private void get_all_active_minions(List<GameObject> carrier)
    {
        carrier.Clear();
        foreach (Transform pool_t in pool_parent.transform)
        {
            foreach (GameObject minion_o in pool_t.GetComponent<static_minion_pool_base>().minion_out)
            {
                carrier.Add(minion_o);
            }
        }
    }


    //test #0
    private void show_usable_objct(GameObject target_minion)
    {
        // Overwrites usable_objects with every placed minion, usable or not, so non-targets lose
        // their tint too; the next Update refills the list before choosing.
        get_all_active_minions(usable_objects);
        foreach (GameObject minion in usable_objects)
        {
            //给予高亮提示
            if (minion == target_minion)
            {
                minion.GetComponent<SpriteRenderer>().material.color = new Color(0.2f, 0.8f, 0.3f, 1f);
            }
            else
            {
                minion.GetComponent<SpriteRenderer>().material.color = new Color(0f, 0f, 0f, 0f);
            }
        }

    }
    //test #1
    public GameObject find_usable_object()
    {
        //[缓存更新部分]
        //这份缓存代表了一帧内所有的可用物体
        //缓存被分割为更详细的缓存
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
            // Same selection as in skill_retreive_minion: the degrees between the minion direction
            // and the mouse direction, seen from the player, sorted into groups at 30 and 15.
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
            // With no candidate within 30 degrees nothing is targeted, and Space only logs.
            return null;
        }
        // A lone candidate within 30, or within 15, is returned. For example, angles of 5, 20 and
        // 28 give the 5 one, since only it is within 15.
        if (s_count_30 == 1)
        {
            return selected_30[0];
        }
        if (s_count_15 == 1)
        {
            return selected_15[0];
        }
        // Two or more within 15 go to the one nearest the mouse in x and y; at 4 and 9 degrees,
        // the minion closer to the cursor wins even though its angle is larger.
        if (s_count_15 >= 2)
        {
            //至少有两个，寻找最近的
            float min_magnitude = 9999f;
            int id = 0;
            for (int i = 0; i < selected_15.Count; i++)
            {
                float dis = ((Vector2)(m_pos - selected_15[i].transform.position)).magnitude;
                if (dis < min_magnitude)
                {
                    min_magnitude = dis;
                    id = i;
                }
            }
            return selected_15[id];
        }
        // Several within 30 but none within 15: proper, the smallest angle found.
        return proper;
    }

    /// <summary>
    /// Angle at the player between the minion and the mouse, with z dropped, from 0 to 180 degrees.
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
