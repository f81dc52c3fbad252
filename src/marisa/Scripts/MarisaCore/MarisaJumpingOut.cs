/*
 * Moves the Marisa object along a route curve away from Alice's first child and back again,
 * following Alice as she moves. Two flags gate the calls: in_use stays set from the start of a
 * jump out until a jump back finishes, and jumping is set only while a coroutine runs, so calls
 * made mid-jump are dropped. The jump out stores its direction so the jump back mirrors the same
 * side, and setAtJumpOutPos turns a progress value into a world position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.Events;

public class MarisaJumpingOut : MonoBehaviour
{
    public float marisa_jump_t = 6f; //when modify change marisa_jump_out animation length
    public bool in_use = false;

    public GameObject marisa;
    public Route marisa_curve_helper;


    private bool jumping = false;
    /// <summary>
    /// Direction saved by the last jump out so jumpBackProcess retraces the same side.
    /// </summary>
    private int last_dir_of_jump;

    public bool checkInUse()
    {
        return in_use;
    }

    public void jumpOut(int dir_of_jump)
    {
        if (!in_use)
        {
            if (!jumping)
            {
                // in_use is set before the coroutine starts; with direction 0 the routine exits
                // without moving, and in_use stays set until jumpBack clears it.
                in_use = true;
                StartCoroutine(jumpOutProcess(dir_of_jump));
            }
        }


    }

    public void jumpOut(int dir_of_jump, bool finally_flip_to_left)
    {
        if (!in_use)
        {
            if (!jumping)
            {
                in_use = true;
                StartCoroutine(jumpOutProcess(dir_of_jump, finally_flip_to_left));
            }
        }


    }

    public void jumpBack()
    {
        if (in_use)
        {
            if (!jumping)
            {
                StartCoroutine(jumpBackProcess());
            }
        }

    }

    public IEnumerator jumpOutProcess(int dir_of_jump)
    {
        jumping = true;
        last_dir_of_jump = dir_of_jump;
        Vector3 alice_center = alice_reference.instance.transform.GetChild(0).position;
        if (dir_of_jump == 0)
        {
            jumping = false;
            yield break;
        }

        marisa.SetActive(true);
        flipMarisa(dir_of_jump == -1);
        marisa.GetComponent<Animator>().Play("Base Layer.marisa_jump_out"); // important, change position only if at marisa_jump out state



        float timer = 0;
        // Progress is timer over marisa_jump_t, e.g. 1.5 s into a 6 s jump puts her at 0.25 of the
        // route; Alice's position is read again each frame.
        while (timer <= marisa_jump_t)
        {
            alice_center = alice_reference.instance.transform.GetChild(0).position;
            setAtJumpOutPos(alice_center, timer / marisa_jump_t, dir_of_jump);
            timer += Time.deltaTime;
            yield return null;
        }


        // The loop can end with progress just under 1, so the final point is set explicitly.
        alice_center = alice_reference.instance.transform.GetChild(0).position;
        setAtJumpOutPos(alice_center, 1, dir_of_jump);
        marisa.GetComponent<Animator>().Play("Base Layer.marisa_talk");
        // She ends facing the other way from the jump, e.g. with dir -1 she faces left while
        // moving and right once she lands.
        flipMarisa(!(dir_of_jump == -1));

        jumping = false;

    }

    public IEnumerator jumpOutProcess(int dir_of_jump, bool finally_flip_to_left)
    {
        jumping = true;
        last_dir_of_jump = dir_of_jump;
        Vector3 alice_center = alice_reference.instance.transform.GetChild(0).position;
        if (dir_of_jump == 0)
        {
            jumping = false;
            yield break;
        }

        marisa.SetActive(true);
        flipMarisa(dir_of_jump == -1);
        marisa.GetComponent<Animator>().Play("Base Layer.marisa_jump_out"); // important, change position only if at marisa_jump out state



        float timer = 0;
        while (timer <= marisa_jump_t)
        {
            alice_center = alice_reference.instance.transform.GetChild(0).position;
            setAtJumpOutPos(alice_center, timer / marisa_jump_t, dir_of_jump);
            timer += Time.deltaTime;
            yield return null;
        }


        alice_center = alice_reference.instance.transform.GetChild(0).position;
        setAtJumpOutPos(alice_center, 1, dir_of_jump);
        marisa.GetComponent<Animator>().Play("Base Layer.marisa_talk");
        // This overload applies the caller's final facing instead of reversing the jump facing.
        flipMarisa(finally_flip_to_left);

        jumping = false;

    }


    public IEnumerator jumpBackProcess()
    {
        jumping = true;
        int dir_of_jump = last_dir_of_jump;
        flipMarisa(!(dir_of_jump == -1));
        Vector3 alice_center = alice_reference.instance.transform.GetChild(0).position;
        // A zero direction ends the session at once, clearing both flags without moving or hiding
        // Marisa.
        if (dir_of_jump == 0)
        {
            in_use = false;
            jumping = false;
            yield break;
        }

        marisa.GetComponent<Animator>().Play("Base Layer.marisa_jump_out"); // important, change position only if at marisa_jump out state

        float timer = 0;
        while (timer <= marisa_jump_t)
        {
            flipMarisa(!(dir_of_jump == -1));
            alice_center = alice_reference.instance.transform.GetChild(0).position;
            // Progress runs from 1 down to 0, so the route plays in reverse; facing is reapplied
            // every frame.
            setAtJumpOutPos(alice_center, (marisa_jump_t - timer) / marisa_jump_t, dir_of_jump);
            timer += Time.deltaTime;
            yield return null;
        }

        alice_center = alice_reference.instance.transform.GetChild(0).position;
        setAtJumpOutPos(alice_center, 0, dir_of_jump);

        marisa.SetActive(false);
        jumping = false;
        in_use = false;

    }









    public void setAtJumpOutPos(Vector3 alice_center, float por, int jump_dir)
    {
        Vector3 route_point = marisa_curve_helper.get_route(por);

        // Mirrors the route horizontally by jump_dir, e.g. route point (2,1,0) with dir -1 gives
        // the offset (-2,1,0) from Alice's center.
        route_point.x = jump_dir * route_point.x;

        marisa.transform.position = alice_center + route_point;

    }


    


    public void flipMarisa(bool to_left)
    {
        marisa.GetComponent<flip_helper>().flip(to_left);
    }

     
}
