/*
 * Tracks the selected skill. Each child of this object is a skill whose child 1 is its minion
 * pool, and skills_idx maps a skill name to that child's index. choose_skill checks the unlock
 * status through event_recorder, enables only the chosen pool, hands it to skill_put_minion and
 * updates UI_controller. Initialize builds the map, colors the unlocked skills and selects the
 * first skill that can be chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class skill_pack : skill_pack_base
{
    public Dictionary<string, int> skills_idx;
    //用于存储技能与技能位置编号的统一关系
    public int Current_skill_idx;
    //用于存储当前的技能位置编号
    public int availble_for_skill_change;
    //用于存储当前是否处于禁止确认的状态
    public skill_choose_UI UI_controller;//skill选择UI控制器
    //此外，这里还应该引入一个反馈机制，告诉外部自己锁定的逻辑
    //毕竟skill_pack_UI看不到skill_use的详细状况

    //找到自己
    //find instance
    private static skill_pack _instance;
    /// <summary>
    /// Lazy accessor: if it is read before Awake, it finds the pack in the scene and initializes it
    /// at that point.
    /// </summary>
    public static skill_pack instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<skill_pack>();
                _instance.Initialize();
            }
            return _instance;
        }
    }
    //字典初始化寻址（暂时）
    void Awake()
    {

        // If the getter already ran, _instance is this object and nothing is repeated; otherwise
        // the pack that was found is initialized here.
        if (_instance == null)
        {
            _instance = FindObjectOfType<skill_pack>();
            _instance.Initialize();
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

    }

    private void Initialize()
    {
        //初始化instance
        _instance = this;
        //开启的时候允许使用技能
        availble_for_skill_change = 0;
        //加载编号
        skills_idx = new Dictionary<string, int>();
        /* 选择读取拥有技能里编号靠前的
         * 这个脚本需要和skill_pack脚本配合，使得他们都加载在alice的身下*/
        skills_idx.Add("pos_minion_skill", 0);
        skills_idx.Add("laser_minion_skill", 1);
        skills_idx.Add("explosive_minion_skill",2);
        //注册完之后，需要检查解锁状况,UI也依次初始化跳出来
        checkAtGameStart();
    }
    /// <summary>
    /// The number keys run in reverse of the indices: 1 picks explosive (index 2), 2 picks laser
    /// (1) and 3 picks pos (0).
    /// </summary>
    private void Update()
    {
        //暂时放置在这里，用于测试各个技能的释放手感
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            choose_skill("pos_minion_skill");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            choose_skill("laser_minion_skill");
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            choose_skill("explosive_minion_skill");
        }
    }
    public override bool choose_skill(string skill_name)//# 外部控制
    {
        //并不会直接执行一个skill
        //需要指定是否会执行这个skil
        //另外，控制UI表现形式的内容不能放在这里，因为这个脚本是独立于UI的
        //执行的逻辑是：
        //check available
        //否则的话，其他的那些bool判定会split这个逻辑
        if (check_skill_availability(skill_name) && !Input.GetKey(KeyCode.E))
        {
            disable_all_skills();
            // The index from skills_idx must match this skill's position among the children,
            // because it is passed directly to GetChild.
            Current_skill_idx = skills_idx[skill_name];
            //pack 和 use相关的orgnazation逻辑在pos_change里
            //expandable
            enable_skill(Current_skill_idx);
            //put minion 要更改pool对象的状态
            GetComponent<skill_put_minion>().pool = transform.GetChild(Current_skill_idx).GetChild(1).gameObject;
            UI_controller.choose_skill_with_UI(skill_name);
            return true;
        }
        return false;
    }
    /// <summary>
    /// A skill is available when its name is in skills_idx and event_recorder reports a status of 1
    /// or more for the event with that same name; unknown names return false before the lookup.
    /// </summary>
    public override bool check_skill_availability(string skill_name)
    {
        //检查是否正在尝试使用一个不存在的skill_name
        if (!skills_idx.ContainsKey(skill_name))
        {
            return false;
        }
        //这个skill_pack和游戏的逻辑关联应当尽可能小。
        if (event_recorder.getEventStatus(skill_name)>=1)
        {
            return true;
        }
        
        return false;
    }

    protected override void disable_all_skills()//# 回调方法，使用UI
    {
        foreach (Transform skill_t in transform)
        {
            skill_t.GetChild(1).gameObject.SetActive(false);
        }

    }

    protected override void enable_skill(int idx)//# 回调方法，使用UI
    {
        transform.GetChild(idx).GetChild(1).gameObject.SetActive(true);
    }

    public override void checkUnlockState()
    {
        //遍历字典，发现某个技能可用
        //只有字典里的东西被调用，UI上的东西才可以浮现
        UI_controller.give_inactive_color_to_all();
        // Reset, then repaint: every icon is greyed, and then each available skill is recolored.
        foreach (KeyValuePair<string, int> kv in skills_idx)
        {
            if (check_skill_availability(kv.Key))
            {
                UI_controller.give_active_color(kv.Key);
            }
        }
    }

    public override void checkAtGameStart()
    {
        //遍历字典，首先checkUnlock
        checkUnlockState();
        //并且，在此过程中需要读取可用的技能，并且将横框挂在第一个可用的技能上,且浮现
        //使用字典的好处在这里显现出来了
        foreach (KeyValuePair<string, int> kv in skills_idx)
        {
            // Stops at the first skill that choose_skill accepts; if none is unlocked, nothing is
            // selected and the put target stays as it was.
            if (check_skill_availability(kv.Key))
            {
                if (choose_skill(kv.Key)) 
                {
                    break;
                }
                
            }
        }


    }
    public override void reload_skill(string new_skill_name)
    {
        checkUnlockState();//保流程
        // The result is ignored, so reloading a locked skill only refreshes the colors.
        choose_skill(new_skill_name);
    }
}
