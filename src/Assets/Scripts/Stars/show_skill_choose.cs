/*
 * Slides a skill display panel between two anchored positions and briefly shows the icon of a
 * chosen skill. open_UI and close_UI set the shared activated flag and start a damped move toward
 * end_pos or start_pos. Each move loop stops once the flag no longer matches it, so the latest
 * call takes over. choose_skill copies the matching icon from root's first child into this panel's
 * first child, then shows it for persist_time through UI_with_fade_ver2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class show_skill_choose : MonoBehaviour
{
    public float persist_time;

    private bool activated = false;
    public float damp_t;
    private Vector3 vel = Vector3.zero;
    public Vector3 start_pos;
    public Vector3 end_pos;
    
    // for GO start
    public GameObject root;
    public skill_choose_UI root_script;
    RectTransform rt;

    public Coroutine last_showing_closed_coroutine = null;

    void Start()
    {
        activated = false;
        rt = gameObject.GetComponent<RectTransform>();
        // The panel begins at end_pos, the same place open_UI moves it toward.
        rt.anchoredPosition = end_pos;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    public void choose_skill(string skill_name)
    {
        foreach(Transform t in root.transform.GetChild(0))
        {
            if(t.gameObject.name == skill_name)
            {
                copy_size_and_image(t.gameObject);
                // Stopping the earlier showing routine keeps its timer from closing a newly chosen
                // icon too soon.
                if(last_showing_closed_coroutine != null)
                {
                    StopCoroutine(last_showing_closed_coroutine);
                }
                last_showing_closed_coroutine = StartCoroutine(showingChoosed());
            }
        }
    }

    public void open_UI()
    {
        activated = true;
        StartCoroutine(UIcomingIn());
    }


    public void close_UI()
    {
        activated = false;
        StartCoroutine(UImovingOut());
    }


    public void copy_size_and_image(GameObject target)
    {
        GameObject icon = target.transform.GetChild(1).gameObject;
        RectTransform rt = icon.GetComponent<RectTransform>();
        Image current = icon.GetComponent<Image>();

        GameObject shown_icon = transform.GetChild(0).GetChild(1).gameObject;
        // Both the source entry and this panel's first child must hold the icon at child index 1.
        shown_icon.GetComponent<RectTransform>().sizeDelta = 
        new Vector2(rt.sizeDelta[0], rt.sizeDelta[1]);
        shown_icon.GetComponent<Image>().sprite = current.sprite;

    }


    IEnumerator showingChoosed()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).GetComponent<UI_with_fade_ver2>().open_UI();
        yield return new WaitForSeconds(persist_time);
        transform.GetChild(0).GetComponent<UI_with_fade_ver2>().close_UI();
    }

    IEnumerator UIcomingIn()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;
        // The loop stops within 0.1 units of the target; vel is shared with the move-out loop, so
        // a reversal keeps the current damping speed.
        while(activated && (cur_pos - end_pos).magnitude >= 0.1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, end_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
    }

    IEnumerator UImovingOut()
    {
        Vector3 cur_pos = rt.anchoredPosition;
        cur_pos.z = 0;
        while(!activated && (cur_pos - start_pos).magnitude >= 0.1f)
        {
            cur_pos = Vector3.SmoothDamp(cur_pos, start_pos, ref vel, damp_t);
            cur_pos.z = 0;
            rt.anchoredPosition = cur_pos;
            yield return null;
        }
    }
}
