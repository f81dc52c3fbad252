/*
 * A single shared skill selector for quick-cast skills. Each skill name maps to a child index, and
 * the skill's own object is that child's second child. Right-click fires the current skill, and
 * the scroll wheel steps to the next unlocked skill, at most once per scroll_interval. A skill
 * counts as unlocked when event_recorder reports a status of 1 or more for its name. Any change is
 * refused while availble_for_skill_change is nonzero, a counter that skills raise while they cast.
 * Initialization registers three skills and selects the first unlocked one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class quick_cast_pack : skill_pack_base
{
    /// <summary>
    /// The indices must match the order of this object's children, because enable_skill and
    /// use_skill look up children by these numbers.
    /// </summary>
    public Dictionary<string, int> skills_idx;
    public List<string> available_skills;
    public int Current_skill_idx;
    /// <summary>
    /// Counts the skills holding the lock; the selection can change only while it is 0.
    /// </summary>
    public int availble_for_skill_change;
    public float last_pressed_time;

    private float scroll_val;
    private float last_scroll_time;
    public float scroll_interval;
    public skill_choose_UI UI_controller;
    static private quick_cast_pack _instance;

    public static quick_cast_pack instance
    {
        get
        {
            // The lazy lookup lets other scripts reach the instance before its Awake has run.
            if (_instance == null)
            {
                _instance = FindObjectOfType<quick_cast_pack>();
                _instance.Initialize();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<quick_cast_pack>();
            _instance.Initialize();
        }
        else if(_instance!=this)
        {
            // Any second pack destroys its own object, so only one stays in the scene.
            Destroy(gameObject);
        }
    }

    void Initialize()
    {
        _instance = this;
        availble_for_skill_change = 0;
        skills_idx = new Dictionary<string, int>();
        available_skills = new List<string>();
        skills_idx.Add("heal_magic", 0);
        skills_idx.Add("triangle_attack",1);
        skills_idx.Add("laser_swing",2);
        available_skills.Add("heal_magic");
        available_skills.Add("triangle_attack");
        available_skills.Add("laser_swing");
        checkAtGameStart();


    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(1))
        {
            use_skill();
        }

        scroll_val = Input.GetAxis("Mouse ScrollWheel");
        
        if (scroll_val!=0 && Time.time> last_scroll_time + scroll_interval)
        {
            // Scrolling down steps forward through the list, and scrolling up steps back.
            if (scroll_val <0)
            {
                change_to_next_skill(1);
            }
            else
            {
                change_to_next_skill(-1);
            }
            last_scroll_time = Time.time;
        }
       
    }

    private void change_to_next_skill(int check_step)
    {
        
        for (int ii=0;ii<available_skills.Count;ii++)
        {
            // Adding the count before the modulo keeps the index non-negative when stepping back;
            // e.g. index 0, step -1 and 3 skills give (0 - 1 + 3) % 3 = 2. At most one full lap is
            // tried, and if no skill qualifies, the lap brings the index back to where it started.
            Current_skill_idx = (Current_skill_idx + check_step + available_skills.Count) % available_skills.Count;
            if (check_skill_availability(available_skills[Current_skill_idx]) && availble_for_skill_change == 0)
            {
                choose_skill(available_skills[Current_skill_idx]);
                return;
            }
        }
    }

    public void use_skill()
    {
        // Expects each skill child to have at least two children; if the skill object is inactive,
        // nothing fires.
        GameObject skill_obj = transform.GetChild(Current_skill_idx).GetChild(1).gameObject;
        if (skill_obj.activeInHierarchy)
        {
            skill_obj.GetComponent<quick_cast_use>().use_skill();
        }
        
    }

    public override bool choose_skill(string skill_name)
    {
        if (check_skill_availability(skill_name) && availble_for_skill_change == 0)
        {
            // All skill objects are switched off before the chosen one is switched on, so only the
            // chosen one is left active.
            disable_all_skills();
            Current_skill_idx = skills_idx[skill_name];
            enable_skill(Current_skill_idx);
            UI_controller.choose_skill_with_UI(skill_name);
            return true;
        }
        else
        {
            return false;
        }
    }

    public override bool check_skill_availability(string skill_name)
    {
        if (!skills_idx.ContainsKey(skill_name))
        {
            return false;
        }
        else
        {
            if (event_recorder.getEventStatus(skill_name)>=1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    protected override void enable_skill(int idx)
    {
        transform.GetChild(idx).GetChild(1).gameObject.SetActive(true);
    }

    protected override void disable_all_skills()
    {
        foreach (Transform skill_t in transform)
        {
            skill_t.GetChild(1).gameObject.SetActive(false);
        }
    }

    public override void checkUnlockState()
    {
        UI_controller.give_inactive_color_to_all();
        foreach (KeyValuePair<string,int> this_skill in skills_idx)
        {
            if (check_skill_availability(this_skill.Key))
            {
                UI_controller.give_active_color(this_skill.Key);
            }
        }
    }

    public override void checkAtGameStart()
    {
        checkUnlockState();
        disable_all_skills();
        // The first unlocked entry in the dictionary's enumeration order becomes the starting
        // skill.
        foreach (KeyValuePair<string, int> this_skill in skills_idx)
        {
            if (check_skill_availability(this_skill.Key))
            {
                choose_skill(this_skill.Key);
                return;
            }
        }
    }


    public override void reload_skill(string new_skill_name)
    {
        // Refreshes the UI colors first, then selects the given skill, but only if it is unlocked
        // and no cast holds the lock.
        checkUnlockState();
        choose_skill(new_skill_name);
    }
}
