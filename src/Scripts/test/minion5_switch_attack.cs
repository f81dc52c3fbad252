/*
 * Drives a minion through a three-stage swoop measured from the player's current position. First
 * it glides out from the player to the start offset. Then it sweeps from the start offset to the
 * end offset while facing the sweep direction. Last it returns to the player and deactivates. Each
 * stage re-reads the player position every frame, so the path moves with the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using alice;

public class minion5_switch_attack : MonoBehaviour
{
    /// <summary>
    /// Set once per attack as the end offset minus the start offset, and used every frame of the
    /// sweep to flip and rotate the minion.
    /// </summary>
    private Vector3 _attack_dir;
    public float tim1;
    public float tim2;
    public float tim3;
    public Rigidbody2D rig;
    private float _timer;
    public Animator _animator;
    void Awake()
    {
        
        rig = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
    }

    public virtual void attack(Vector3 relative_start_pos,Vector3 relative_end_pos, float tot_attack_time)
    {
        _attack_dir = relative_end_pos - relative_start_pos;
        StartCoroutine(attack_move(relative_start_pos, relative_end_pos, tot_attack_time));
    }

    IEnumerator attack_move(Vector3 relative_start_pos, Vector3 relative_end_pos, float tot_attack_time)
    {
        
        _animator.Play("Base Layer.switch_attack");

        _timer = 0;
        while (_timer <= tim1)
        {
            transform.position
                = Vector3.Lerp(world_reference.get_player_pos(), world_reference.get_player_pos() + relative_start_pos, _timer / tim1);
            _timer += Time.deltaTime;
            yield return null;
        }


        _timer = 0;
        // The sweep gets whatever time the total leaves after the first and last stages; e.g. a
        // total of 1.0 with tim1 0.2 and tim3 0.3 gives 0.5 seconds.
        float time_2nd_stage = tot_attack_time - tim1 - tim3;
        while (_timer <= time_2nd_stage)
        {
            transform.position
                = Vector3.Lerp(world_reference.get_player_pos()+relative_start_pos, world_reference.get_player_pos() + relative_end_pos, _timer / tim2);
            rotate_by_vel(_attack_dir);
            _timer += Time.deltaTime;
            yield return null;
        }
        _animator.Play("Base Layer.switch_attack_end");

        _timer = 0;
        while (_timer <= tim3)
        {
            transform.position
                = Vector3.Lerp(world_reference.get_player_pos() + relative_end_pos, world_reference.get_player_pos(), _timer / tim3);
            // Clears the sweep rotation so the minion travels back upright.
            transform.rotation = Quaternion.identity;
            _timer += Time.deltaTime;
            yield return null;
        }

        // Deactivating the object is the last step of the attack.
        push_self();
    }

    void Flip_by_dir(Vector3 dir)
    {
        // An x of zero counts as facing right, and only the sign of the x scale changes while its
        // size is kept.
        if (dir.x >= 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }

    public void rotate_by_vel(Vector3 attack_dir)
    {
        Flip_by_dir(attack_dir);
        transform.rotation = world_reference.get_rotation_by_vel(attack_dir, true);
    }

    public void push_self()
    {
        gameObject.SetActive(false);
    }
}
