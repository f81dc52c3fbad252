/*
 * Slides a skill selection panel in and out on Tab and shows the chosen skill on it. Update
 * toggles activated and swaps visibility with child_UI_for_inactive_situation, and one of two
 * coroutines eases the RectTransform between start_pos and end_pos. A selection goes from
 * buttonEvent_chooseSkill to pack_script.choose_skill; skill_pack then calls back through its
 * UI_controller into choose_skill_with_UI. That method shades the other entries, moves the
 * choosing sign and passes the name to the child UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class skill_choose_UI : MonoBehaviour
{
    private bool activated;
    public float damp_t;
    public Vector3 start_pos;
    public Vector3 end_pos;
    private RectTransform rt;
    /// <summary>
    /// Both coroutines share this SmoothDamp velocity, so reversing in the middle of a slide starts
    /// from the current speed.
    /// </summary>
    private Vector3 vel = Vector3.zero;
    public skill_pack_base pack_script;
    public show_skill_choose child_UI_for_inactive_situation;
    public float active_color;
    public float inactive_color;
    // Start is called before the first frame update
    void Start()
    {
        activated = false;
        rt = gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = start_pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (activated)
            {
                closeUI();
                child_UI_for_inactive_situation.open_UI();
            }
            else
            {
                openUI();
                child_UI_for_inactive_situation.close_UI();
            }
        }
    }

    private void openUI()
    {
        activated = true;
        // The coroutine that was moving the other way stops at its next check, because activated
        // has flipped.
        StartCoroutine(UIcomingIn());
    }

    private void closeUI()
    {
        activated = false;
        StartCoroutine(UImovingOut());
    }

    private bool checkSkillStatue(string skill_name)
    {
        return true;
    }

    private IEnumerator UIcomingIn()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;
        // Stops within 0.1 units of end_pos, or once activated turns false; z is zeroed because
        // anchoredPosition is two-dimensional.
        while (activated && (cur_pos - end_pos).magnitude >= 0.1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, end_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
    }

    private IEnumerator UImovingOut()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;
        while ((!activated) && (cur_pos - start_pos).magnitude >= 0.1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, start_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
    }

    public void buttonEvent_chooseSkill(string name)
    {
        Debug.Log($"Choosing skill: {name}");
        pack_script.choose_skill(name);
    }

    public void choose_skill_with_UI(string name)
    {
        //需要实现一套逻辑：
        //1、让active的skill有不同的图标（主要是阴影）
        cast_shade_for_all_but_one(name);
        //2、让选择标记移动到指定位置
        moveSignToSkill_byName(name);
        //3、让child UI也同步选择
        child_UI_for_inactive_situation.choose_skill(name);

    }

    private void cast_shade_for_all_but_one(string name)
    {
        // Expected layout: child 0 holds one entry per skill, named exactly like the skill, with
        // an Image at child 1 and a fading shade at child 2.
        foreach (Transform child in transform.GetChild(0))
        {
            //让name对应的阴影消失掉
            if (name == child.gameObject.name)
            {
                // Every shade is switched on before its fade call; the chosen entry's shade fades
                // out and all the others fade in.
                child.GetChild(2).gameObject.SetActive(true);
                child.GetChild(2).gameObject.GetComponent<UI_with_fade_ver2>().close_UI();
            }
            //否则让阴影浮现出来
            else
            {
                child.GetChild(2).gameObject.SetActive(true);
                child.GetChild(2).gameObject.GetComponent<UI_with_fade_ver2>().open_UI();
            }
        }
    }
    private void moveSignToSkill_byName(string name)
    {
        //1、处理好transform 的层级之后，遍历他的child，如果他的name是name就选中他
        foreach (Transform child in transform.GetChild(0))
        {
            if (child.gameObject.name == name)
            {
                // The sign moves to the entry's anchoredPosition; a name that matches no entry
                // leaves the sign where it is.
                moveSignToSkill(child.GetComponent<RectTransform>().anchoredPosition);
            }
        }
    }
    private void moveSignToSkill(Vector3 new_location)
    {
        //移动方框
        //注意，只有当choosing sign有且只有一个child时，这个方法才能成立。
        transform.GetChild(1).GetChild(0).GetComponent<choosing_sign>().chooseSkill(new_location);
    }
    public void give_inactive_color_to_all()
    {
        foreach (Transform child in transform.GetChild(0))
        {
            // Greys every icon with translucent black; give_active_color then restores the
            // unlocked ones to opaque white.
            child.GetChild(1).gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
        }
    }
    public void give_active_color(string name)
    {
        foreach (Transform child in transform.GetChild(0))
        {
            if (name == child.gameObject.name)
            {
                child.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
            }
        }
    }
}
