/*
 * Moves target along the offsets given by curve over move_time seconds, then calls callback. Each
 * frame, target is placed at its starting position plus curve.get_route of the elapsed fraction.
 * With a move_parent, the parent's movement since the start is added too, so the path rides along
 * with the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class follow_curve : coroutine_component {
    public Transform move_parent;
    public Transform target;
    public Route curve;
    public float move_time = 2f;

    bool have_move_parent = false;

    public bool alice_as_parent = false;

    void Start(){
        if (alice_as_parent){
            move_parent = alice_reference.instance.transform;
        }
            have_move_parent = (move_parent != null);

    }
    public override void start_coroutine(System.Action callback)
    {
        // Rechecked on every start, so a set_move_parent call between runs takes effect.
        have_move_parent = (move_parent != null);
        if (have_move_parent){
            // The handle is not kept in cur_coroutine, but stop and OnDisable still end the
            // movement through StopAllCoroutines.
            StartCoroutine(start_movement_with_parent(callback));
        }
        else{
            StartCoroutine(start_movement(callback));
        }
    }

    public void set_move_parent(Transform new_move_parent){
        move_parent = new_move_parent;
    }

    IEnumerator start_movement(System.Action callback){
        float timer = 0;
        // Offsets are relative to where target was when the movement started; for example,
        // fraction 0.5 puts it at the start plus get_route(0.5).
        Vector3 target_starting_pos = target.position;

        while (timer <= move_time){
            target.position = target_starting_pos + curve.get_route(timer / move_time);
            timer += Time.deltaTime;
            yield return null;

        }
        callback();
    }

    IEnumerator start_movement_with_parent(System.Action callback){
        float timer = 0;
        Vector3 target_starting_pos = target.position;
        Vector3 parent_starting_pos = move_parent.position;

        while (timer <= move_time){
            // For example, if the parent has moved 2 to the right since the start, the target gets
            // the curve point shifted 2 to the right.
            target.position = target_starting_pos
                + curve.get_route(timer / move_time)
                + (move_parent.position - parent_starting_pos);

            timer += Time.deltaTime;
            yield return null;

        }
        callback();
    }

    /// <summary>
    /// Passes straight through to the Route's set_point.
    /// </summary>
    public void set_point(int idx, Vector3 pos){
        curve.set_point(idx, pos);
    }

}
