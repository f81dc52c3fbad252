/*
 * Switches scenes behind a fade. changeScene fades a child CanvasGroup to opaque, loads the scene
 * asynchronously, places the player at a named entry object and refreshes the managers, then fades
 * back out. FadeIn and FadeOut share fadingIn, so the fade-out never starts while the fade-in is
 * still raising alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class scene_load : MonoBehaviour
{
    private CanvasGroup canvas_group;
    public float fade_time;
    public Animator animator;
    private AsyncOperation asyncOperation;
    private bool fadingIn;
    // Start is called before the first frame update
    void Start()
    {
        // The fade overlay is the first child and stays inactive until a load begins.
        canvas_group = transform.GetChild(0).gameObject.GetComponent<CanvasGroup>();
        transform.GetChild(0).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void changeScene(string next_scene_name, string transist_name) {
        StartCoroutine(LoadScene(next_scene_name, transist_name));
    }
    private IEnumerator LoadScene(string next_scene_name, string entry) {
        // FadeIn runs in parallel; waiting fade_time lets the screen reach full opacity before the
        // load starts.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FadeIn());
        yield return new WaitForSeconds(fade_time);
        asyncOperation = SceneManager.LoadSceneAsync(next_scene_name);
        while (!asyncOperation.isDone) {
            yield return null;
        }
        
        GameObject target_enter = GameObject.Find(entry);
        if (target_enter == null) {
            Debug.LogFormat("entry name: {0}", entry);
            // Falls back to the entry named enter_by_CG1 when the requested one is absent.
            target_enter = GameObject.Find("enter_by_CG1");
            // enter the default enter if cannot find the entry on scene
        }
        rolling_background_Manager.instance.change_according_to_scene_name(next_scene_name);
        Debug.Log(next_scene_name);
        map_manager.instance.update_enter_map(next_scene_name, 1);
        map_manager.instance.reload_map(next_scene_name);
        alice_reference.instance.GetComponent<alice.FSM>().retrieveAllMinions();
        // A checkpoint entry runs the full save reload, which moves the player and camera and
        // holds them until C is pressed. An entry tagged entrence just moves them and calls its
        // enternce script if it has one.
        if (target_enter.tag == "check_point") {
            target_enter.GetComponent<save>().reload(alice_reference.instance);
        }
        if (target_enter.tag == "entrence") {
            alice_reference.instance.transform.position = target_enter.transform.position;
            camera_reference.instance.transform.position = target_enter.transform.position;
            enternce enter_script = target_enter.GetComponent<enternce>();
            if (enter_script != null) {
                enter_script.load(alice_reference.instance);
            }
        }
        camera_reference.instance.GetComponent<simple_follow>().clear_controller();
        common_sound_reference.instance.play_scene_music("forest_BGM");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeIn() {
        fadingIn = true;
        transform.GetChild(0).gameObject.SetActive(true);
        float start_time = Time.time;
        float alpha = canvas_group.alpha;
        while (Time.time - start_time < fade_time) {
            // With fade_time 0.5 and 0.2 s elapsed, alpha is 0.4; it is clamped at 1.
            alpha = (Time.time - start_time) / fade_time;
            if (alpha > 1f) alpha = 1f;
            canvas_group.alpha = alpha;
            yield return new WaitForEndOfFrame();
        }
        fadingIn = false;
    }
    private IEnumerator FadeOut() {
        while (fadingIn) {
            yield return null;
        }
        float start_time = Time.time;
        float new_alpha = canvas_group.alpha;
        // Stops early once alpha reaches 0. new_alpha is only recomputed while it is positive, so
        // a fade that starts at 0 stays at 0.
        while (Time.time - start_time < fade_time && canvas_group.alpha > 0) {
            if (new_alpha > 0) {
                new_alpha = 1 - (Time.time - start_time) / fade_time;
                if (new_alpha < 0f) new_alpha = 0f;
            }
            canvas_group.alpha = new_alpha;
            yield return new WaitForEndOfFrame();
        }
        // Forces full transparency and hides the overlay, whatever time the loop ended at.
        canvas_group.alpha = 0;
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
