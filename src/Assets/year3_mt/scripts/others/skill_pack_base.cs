using UnityEngine;

public abstract class skill_pack_base : MonoBehaviour
{
    //使用最通用的interface声明控制方法吧
    //这个script接受UI那边的choose a skill command
    //激活skill_put，deactivate skill_retrieve（wait，这种复杂决定还是转交给skill_pack_base吧）
    // 外部控制
    public virtual bool choose_skill(string skill_name)//cmd之类
    {
        //将所有动作移到child中，使用设计模式共享功能。
        return false;
    }
    public abstract void reload_skill(string new_skill_name);//重新装载技能包
    public abstract void checkAtGameStart();// 始终需要建模
    public abstract bool check_skill_availability(string skill_name);//建模
    /// <summary>
    /// Hooks used from the subclass's choose_skill; idx is a child index.
    /// </summary>
    protected abstract void disable_all_skills();//回调方法，使用UI
    protected abstract void enable_skill(int idx);
    public abstract void checkUnlockState();//这个方法控制哪些需要解锁哪些不需要解锁,并且，这个函数必须
    //传达更多信息给UI
    //解决这个问题，方案已经做出：
    //这个interface不写那么无脑了，改成abstract + virtual的方法合并

}
