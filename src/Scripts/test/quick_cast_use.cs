using UnityEngine;
using UnityEngine.SceneManagement;

using alice;
using alice_equipment;
using alice_instruction;
using debug;
using IntervalRB;
using level_system;
using pathfind;
using skill_system;
using sound;
using tool_box;
using UI_related;
using world_space;
public abstract class quick_cast_use : MonoBehaviour
{
    public abstract void use_skill();

    protected void lock_choose_skill()
    {
        transform.parent.parent.gameObject.GetComponent<quick_cast_pack>().availble_for_skill_change += 1;
    }

    protected void unlock_choose_skill()
    {
        transform.parent.parent.gameObject.GetComponent<quick_cast_pack>().availble_for_skill_change -= 1;
    }
}
