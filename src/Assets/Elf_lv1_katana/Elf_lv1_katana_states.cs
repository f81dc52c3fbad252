/*
 * Holds the states of one enemy's state machine. Each state takes the manager in its constructor
 * and keeps its parameter objects, and most states return a priority looked up in
 * manager.priority_list under their own name. attack_root is the hub. On entry it jumps straight
 * to the next name in a fixed, repeating sequence. The timed states (random_move, idle, hit,
 * block) return to attack_root or hand off to an attack state when their time runs out. chase
 * moves toward alice_reference.instance until manager.in_range and then switches to attack. death
 * resets health, returns the machine to idle and deactivates the object.
 */
using System.Collections.Generic;
using DataStructures.PriorityQueue;
using UnityEngine;

namespace Elf_lv1_katana
{
    /// <summary>
    /// Pursues alice_reference.instance and hands over to attack once the manager reports the enemy
    /// is in range.
    /// </summary>
    public class chase : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private float timer;

        public chase(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            // The key must match the entry for this state in manager.priority_list.
            return manager.priority_list["chase"];
        }
        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.lv1_katana_idle");
            // Velocity starts at zero so leftover motion from the previous state doesn't carry
            // into the chase; MoveTowards then drives movement each frame.
            manager.rig.velocity = new Vector2(0, 0);

            //change dir before move
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate()
        {
            // Target position is read fresh every frame, so the chase follows the player as they
            // move; facing is corrected after the move.
            manager.MoveTowards(alice_reference.instance.transform.position, parameter.chase_speed);
            manager.FlipTo(alice_reference.instance.transform.position);

            // in_range is kept by the manager; this state only reads it and uses the plain
            // TransitionState call.
            if (manager.in_range)
            {
                manager.TransitionState("attack");
            }
        }

        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    /// <summary>
    /// Walks in one random horizontal direction at a constant speed for a random time, then returns
    /// to attack_root.
    /// </summary>
    public class random_move : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private float timer;
        private float move_time;

        private Vector2 cur_speed;

        public random_move(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return manager.priority_list["random_move"];
        }
        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.idle");

            // Integer Random.Range excludes its upper bound, so this yields 0 or 1 and right and
            // left are equally likely.
            if (Random.Range(0, 2) > 0)
            {
                cur_speed = Vector2.right*parameter.random_move_speed;
            }
            else
            {
                cur_speed = Vector2.left*parameter.random_move_speed;
            }

            // Float Random.Range includes both bounds, so the walk lasts between
            // random_move_min_time and random_move_max_time seconds, measured from this entry
            // because timer is reset here.
            move_time = Random.Range(parameter.random_move_min_time, parameter.random_move_max_time);
            timer = 0.0f;
        }

        public void OnUpdate()
        {
            // Velocity is written every frame so the walk speed stays fixed even if physics alters
            // the body's velocity between frames.
            manager.rig.velocity = cur_speed;
            timer += Time.deltaTime;

            if (timer >= move_time)
            {
                manager.TransitionState_strong("attack_root");
                timer = 0.0f;
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
            // Stops the body on exit so the next state doesn't inherit the walking velocity.
            manager.rig.velocity = new Vector2(0, 0);
        }

        /// <summary>
        /// Re-rolls the direction with the same coin flip as OnEnter without touching timer or
        /// move_time, so the walk keeps its remaining duration.
        /// </summary>
        public void change_dir_random()
        {
            if (Random.Range(0, 2) > 0)
            {
                cur_speed = Vector2.right * parameter.random_move_speed;
            }
            else
            {
                cur_speed = Vector2.left * parameter.random_move_speed;
            }
        }
    }

    /// <summary>
    /// Dispatcher state: on each entry it picks the next state from attack_sequence and switches to
    /// it immediately.
    /// </summary>
    public class attack_root : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private bool attacked; //only attack once per attack

        /// <summary>
        /// Names in this list must match names the manager can transition to; the list is public,
        /// so entries added elsewhere join the cycle.
        /// </summary>
        public List<string> attack_sequence = new List<string>();
        private int attack_idx;

        public attack_root(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            // Six entries, so a full cycle is chase, chase, block, chase, card_attack, card_attack
            // and then it starts over.
            attack_sequence.Add("chase");
            attack_sequence.Add("chase");
            attack_sequence.Add("block");
            attack_sequence.Add("chase");
            attack_sequence.Add("card_attack");
            attack_sequence.Add("card_attack");
            attack_idx = 0;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack_root"];
        }
        public void OnEnter()
        {
            // Stopping here means states that don't zero velocity themselves, such as card_attack,
            // begin at rest when reached through this dispatcher.
            manager.rig.velocity = new Vector2(0, 0);
            // Reads the index before it advances, so the first visit uses entry 0.
            manager.TransitionState_strong(attack_sequence[attack_idx]);
        }


        public void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
            // The index advances on exit, so the next visit takes the following entry; after entry
            // 5, (5 + 1) % 6 = 0 wraps back to the first chase.
            attack_idx = (attack_idx + 1) % attack_sequence.Count;
        }
    }

    public class attack : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private bool attacked; //only attack once per attack

        public attack(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack"];
        }
        public void OnEnter()
        {
            // OnUpdate is empty, so leaving this state is driven by code outside this class.
            static_parameter.animator.Play("Base Layer.lv1_katana");
            manager.rig.velocity = new Vector2(0, 0);
        }


        public void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
        }
    }

    public class attack_after_block : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private bool attacked; //only attack once per attack

        public attack_after_block(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack_after_block"];
        }
        public void OnEnter()
        {
            // Like attack, it only starts the animation and stops the body; the exit comes from
            // outside this class.
            static_parameter.animator.Play("Base Layer.lv1_katana_counter_attack");
            manager.rig.velocity = new Vector2(0, 0);
        }


        public void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
        }
    }

    public class card_attack : Elf_lv1_katana_states, enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        
        public card_attack(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["card_attack"];
        }
        /// <summary>
        /// Unlike the other attack states it leaves velocity alone, relying on whatever state ran
        /// before, such as attack_root, to have stopped the body.
        /// </summary>
        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.lv1_katana_card_attack");
        }

        public void OnUpdate()
        {
            
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }
    /// <summary>
    /// Works against the general enemy_AI and its superclass_base parameter objects rather than the
    /// katana-specific ones.
    /// </summary>
    public class idle : enemy_states
    {
        private enemy_AI manager;
        private base_Parameter parameter;
        private base_static_Parameter static_parameter;
        private float timer;

        public idle(enemy_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.superclass_base_parameter;
            static_parameter = in_manager.superclass_base_static_parameter;
            timer = 0.0f;
        }
        public int GetPriority()
        {
            return manager.priority_list["idle"];
        }
        public void OnEnter()
        {
            // Resetting on every entry measures idle_time from this entry, not from construction.
            timer = 0.0f;
            manager.rig.velocity = new Vector2(0, 0);
            static_parameter.animator.Play("Base Layer.lv1_katana_idle");
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            // Strict comparison, so the wait is always a little longer than idle_time; once it
            // passes, control goes to attack_root.
            if (timer > parameter.idle_time)
            {
                manager.TransitionState_strong("attack_root");
                return;
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    public class hit : enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private float timer;

        public hit(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        
        public int GetPriority()
        {
            return manager.priority_list["hit"];
        }
        public void OnEnter()
        {
            // Timer restarts on each hit, so a new hit during the stagger starts the full
            // still_time_after_hit over only if the state is re-entered.
            timer = 0.0f;

            static_parameter.animator.Play("Base Layer.lv1_katana_hit");
            manager.rig.velocity = new Vector2(0, 0);
            // Faces the player once at the start of the stagger; unlike block, it doesn't keep
            // tracking afterwards.
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            if (timer >= parameter.still_time_after_hit)
            {
                manager.TransitionState_strong("attack_root");
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    /// <summary>
    /// Guards for block_time seconds while counting blocked hits, which hit() reports, then
    /// attacks, counter-attacks or returns to attack_root.
    /// </summary>
    public class block : enemy_states
    {
        private Elf_lv1_katana_AI manager;
        private Elf_lv1_katana_Parameter parameter;
        private Elf_lv1_katana_static_Parameter static_parameter;
        private float timer;
        /// <summary>
        /// Reset in OnEnter, so only hits blocked during the current guard count toward
        /// max_hit_in_block.
        /// </summary>
        private float hit_count;

        public block(Elf_lv1_katana_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        
        public int GetPriority()
        {
            return manager.priority_list["block"];
        }
        public void OnEnter()
        {
            timer = 0.0f;
            hit_count = 0.0f;

            static_parameter.animator.Play("Base Layer.lv1_katana_block");
            manager.rig.velocity = new Vector2(0, 0);
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate()
        {
            // Keeps turning toward the player every frame so the guard faces them as they move
            // around the enemy.
            manager.FlipTo(alice_reference.instance.transform.position);
            timer += Time.deltaTime;
            // The timeout is checked before the hit count, so if both conditions hold in the same
            // frame the timeout branch wins and no counter-attack happens.
            if (timer >= parameter.block_time)
            {
                // At timeout, an in-range player is answered with a normal attack; otherwise
                // control goes back to the dispatcher.
                if (manager.in_range)
                {
                    manager.TransitionState_strong("attack");
                }
                else
                {
                    manager.TransitionState_strong("attack_root");
                }
                
                return;
            }

            // For example, with max_hit_in_block at 3, the third blocked hit leads to
            // attack_after_block on the next update.
            if (hit_count >= parameter.max_hit_in_block)
            {
                manager.TransitionState_strong("attack_after_block");
                return;
            }


        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }

        /// <summary>
        /// Called from outside while blocking. Layer -1 plays the first state with that name, and
        /// time 0 restarts the effect even if it is already playing, so rapid hits each show it.
        /// </summary>
        public void hit()
        {
            static_parameter.animator.Play("sound_and_effect.lv1_katana_hit_effect_when_block", -1, 0.0f);
            hit_count += 1;
        }
    }

    public class death : enemy_states
    {
        private enemy_AI manager;
        private base_Parameter parameter;
        private base_static_Parameter static_parameter;
        private float timer;

        public death(enemy_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.superclass_base_parameter;
            static_parameter = in_manager.superclass_base_static_parameter;
        }
        public int GetPriority()
        {
            return manager.priority_list["death"];
        }

        public void OnEnter()
        {
            timer = 0.0f;
            static_parameter.animator.Play("Base Layer.lv1_katana_death");
            // Child index 1 is switched on; this depends on the order of children under the enemy
            // object.
            manager.transform.GetChild(1).gameObject.SetActive(true);
            manager.rig.velocity = new Vector2(0, 0);
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            // Once death_time passes, health is set back to 10.0 and the machine is put in idle
            // before the object is deactivated, so it is left idle with restored health.
            if(timer >= parameter.death_time)
            {
                parameter.health = 10.0f;
                manager.TransitionState("idle");
                manager.gameObject.SetActive(false);
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {    

        }
    }

    /// <summary>
    /// Pass-through state whose entry asks the manager to choose the real next state.
    /// </summary>
    public class intermediate : enemy_states
    {
        private enemy_AI manager;
        public intermediate(enemy_AI in_manager)
        {
            manager = in_manager;
        }
        public int GetPriority()
        {
            return manager.priority_list["intermediate"];
        }
        public void OnEnter()
        {
            // The choice is made entirely by the manager's check_for_transistion; this state keeps
            // no data of its own.
            manager.check_for_transistion();
        }
        public void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }
}
