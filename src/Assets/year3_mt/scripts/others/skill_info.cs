/*
 * Holds a skill's icon, description and unlock data under a skill in the pack; skill_show reads sp
 * as the icon.
 */
using UnityEngine;

public class skill_info : MonoBehaviour
{
    //这是技能介绍脚本，用于挂载于技能父物体上，并在外部的skill pack设定中捕获其信息内容
    public Sprite sp;
    public string description;
    //技能解锁编辑相关
    public string activate_event;
    public int activate_event_status;//0->unocked,1->unlocked,
    public Sprite inactive_sp;
}
