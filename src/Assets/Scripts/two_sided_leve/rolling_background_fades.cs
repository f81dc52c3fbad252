/*
 * Fades a set of sprite objects in or out together by driving one shared alpha. open_UI enables
 * the objects and raises alpha toward 1 at 1/fade_time per second. close_UI lowers alpha toward 0
 * and disables the objects when done. The activated flag lets a newer call take over: each fade
 * loop stops once the flag flips, and the closing loop disables the objects only if no open_UI
 * came in meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class rolling_background_fades : MonoBehaviour
{
    public List<GameObject> gameobject_list;
    public List<SpriteRenderer> sp_list;
    private bool activated = false;
    public float fade_time;

    void Start(){
        // Rebuilt from gameobject_list in Start, so sp_list follows that list's order, and index 0
        // is read as the current alpha.
        sp_list = new List<SpriteRenderer>();
        foreach (GameObject i in gameobject_list){
            sp_list.Add(i.GetComponent<SpriteRenderer>());
        }
    }
    public void open_UI()
    {
        // Reapplying the first sprite's alpha to all sprites brings the rest in line before the
        // fade starts.
        float current_alpha = sp_list[0].color.a;
        give_alpha(current_alpha);
        foreach (GameObject obj in gameobject_list){
            obj.SetActive(true);
        }
        activated = true;
        StartCoroutine(open_UI_process());
    }

    private void give_alpha(float alpha){
        // Sets every color to white with the given alpha, which replaces any tint.
        Color new_alpha = new Color(1f, 1f, 1f, alpha);
        foreach (SpriteRenderer sp in sp_list){
            sp.color = new_alpha;
        }
    }
    private IEnumerator open_UI_process(){
        float alpha = sp_list[0].color.a;
        while (alpha < 1f && activated){
            // For example, fade_time 0.5 adds 2 alpha per second, so a full fade takes half a
            // second.
            alpha += 1/fade_time * Time.deltaTime;
            if (alpha > 1){
                alpha = 1f;
            }
            give_alpha(alpha);
            yield return null;

        }
    }

    public void close_UI()
    {
        // reset alpha
        float current_alpha = sp_list[0].color.a;
        give_alpha(current_alpha);
        activated = false;
        StartCoroutine(close_UI_process());
    }

    private IEnumerator close_UI_process(){
        float alpha = sp_list[0].color.a;
        while (alpha > 0f && !activated){
            alpha -= 1/fade_time * Time.deltaTime;
            if (alpha < 0){
                alpha = 0f;
            }
            give_alpha(alpha);
            yield return null;

        }
        if (!activated){
            foreach (GameObject obj in gameobject_list){
                obj.SetActive(false);
            }
        }
    }
}
