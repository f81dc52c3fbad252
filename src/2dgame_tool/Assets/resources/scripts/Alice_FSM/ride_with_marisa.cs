/*
 * Scripted ride in which a Marisa object flies in, carries the player across and flies out, after
 * which a cake object is sent to the player. The class is both a MonoBehaviour, so it holds scene
 * references and runs a coroutine, and a player state driven by the FSM. OnEnter picks the flight
 * direction, builds Marisa's curved approach and starts it. OnUpdate then steps through flying_in,
 * flying_through and flying_out, each timed as a distance divided by moving_vel_length.
 * OnFixedUpdate moves the player and Marisa together during flying_through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace alice
{
    public class ride_with_marisa : MonoBehaviour, alice_states
    {
        public float delayed_time;

        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        public coroutine_root Marisa_route_activator;
        public coroutine_root Alice_route_activator;

        public coroutine_root Cake_route_activator;

        public coroutine_moveWithCurve Marisa_route_helper;
        public coroutine_moveWithCurve Alice_route_helper;

        public coroutine_moveWithCurve Cake_route_helper;

        public Transform Marisa;
        public Transform Cake;

        public Transform move_pos1_starting;
        public Transform move_pos2_ending;
        public Transform move_pos3_ending;

        // flying in
        public scale_affected_vector flying_in_moving_in_vec1;
        public scale_affected_vector flying_in_moving_in_vec2;

        // flying out
        public scale_affected_vector flying_out_moving_out_vec1;
        public scale_affected_vector flying_out_moving_out_vec2;

        // alice hand pos, relative to alice origin pos
        public scale_affected_vector alice_hand_pos;

        //cake throw out
        public scale_affected_vector cake_out_vec1;
        public scale_affected_vector cake_out_vec2;

        /// <summary>
        /// Speed shared by all three phases. Every duration is a distance divided by it, so it must
        /// be positive.
        /// </summary>
        public float moving_vel_length;
        Vector3 moving_vel;

        float move_through_time;
        float move_t;

        // start point mark
        public Transform mark_left;
        public Transform mark_right;

        public bool fly_from_left_to_right;

        public FSM alice_script;

        public Transform scale_affected_root;

        enum state
        {
            flying_in,
            flying_through,
            flying_out,
        }

        state currentState;

        float timer;


        public void ride_with_marisa_assign(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        /// <summary>
        /// Fills the FSM references from the player object when ride_with_marisa_assign was not
        /// called before Start.
        /// </summary>
        private void Start()
        {
            if(manager == null)
            {
                ride_with_marisa_assign(alice_reference.instance.GetComponent<FSM>());
            }
        }

        public int GetPriority()
        {
            return 60;
        }

        public void OnEnter()
        {
            manager.rig.gravityScale = 0;
            currentState = state.flying_in;
            // check the start position;
            check_alice_pos();
            setup_flying_in();
            Marisa_route_activator.start_coroutine();

            timer = 0;

            alice_script = alice_reference.instance.GetComponent<FSM>();
        }

        public void OnUpdate()
        {
            switch (currentState)
            {
                // Each phase waits until its timer passes its duration, then prepares the next
                // phase before switching, so the next phase's data is ready on its first frame.
                case (state.flying_in):
                    if (timer <= move_t)
                    {
                        timer += Time.deltaTime;
                    }
                    else
                    {
                        timer = 0;
                        setup_flying_through();
                        currentState = state.flying_through;
                    }
                    break;
                case (state.flying_through):
                    if (timer <= move_through_time)
                    {
                        timer += Time.deltaTime;
                    }else
                    {
                        timer = 0;
                        currentState = state.flying_out;
                        setup_flying_out();
                    }
                    break;
                // Runs in the frame after flying_through ends. It moves the player with the carry
                // velocity once more, rebuilds the exit curve from Marisa's current position and
                // restarts her route. It then stops her rigidbody and starts the cake delay before
                // requesting fly_after_switch.
                case (state.flying_out):
                    alice_script.MoveAt(moving_vel, moving_vel_length);
                    setup_flying_out();
                    Marisa_route_activator.start_coroutine();
                    Marisa.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

                    // The coroutine belongs to this MonoBehaviour, so it keeps running after the
                    // FSM leaves this state.
                    StartCoroutine(delayed_send_cake());

                    manager.TransitionState_strong(StateType.fly_after_switch);
                    break;
            }
        }
        public void OnFixedUpdate()
        {
            // The player and Marisa get the same velocity each physics step, so they travel
            // together.
            if(currentState == state.flying_through)
            {
                alice_script.MoveAt(moving_vel, moving_vel_length);
                Marisa.GetComponent<Rigidbody2D>().velocity = moving_vel;
            }
        }
        public void OnExit()
        {
            manager.rig.gravityScale = parameter.initial_gravity;
        }

        void check_alice_pos()
        {
            Vector3 player_pos = world_reference.get_player_pos();
            float dis_to_left = world_reference.dis_of_x(player_pos, mark_left.position);
            float dis_to_right = world_reference.dis_of_x(player_pos, mark_right.position);
            // For example, a player 2 units from mark_left along x and 8 from mark_right gives
            // fly_from_left_to_right true and an unmirrored scale root. Equal distances choose
            // right-to-left.
            if (dis_to_right > dis_to_left)
            {
                fly_from_left_to_right = true;
            }else
            {
                fly_from_left_to_right = false;
            }
            if (fly_from_left_to_right)
            {
                scale_affected_root.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                scale_affected_root.localScale = new Vector3(-1, 1, 1);
            }
        }

        void setup_flying_in()
        {
            Marisa.position = move_pos1_starting.position;
            Vector3 player_pos = world_reference.get_player_pos();
            // real_touch_pos is the player's hand point expressed relative to the start marker,
            // matching the relative points given to the curve.
            Vector3 real_touch_pos = player_pos + alice_hand_pos.get() - move_pos1_starting.position;
            Marisa_route_helper.set_point_relative(flying_in_moving_in_vec1.get(),
                                                 real_touch_pos + flying_in_moving_in_vec2.get(),
                                                 real_touch_pos);
            float travel_dis = world_reference.dis_of_two(real_touch_pos, Vector3.zero);
            // For example, a real_touch_pos 5 units from the origin with moving_vel_length 10
            // gives a move_t of 0.5 s and a last argument of 2.
            move_t = travel_dis / moving_vel_length;
            Marisa_route_helper.set_speed_and_time(0,1,1/move_t);
        }

        void setup_flying_through()
        {
            alice_reference.instance.GetComponent<FSM>().flip_with_check(fly_from_left_to_right);
            // For example, an ending 12 units away with moving_vel_length 4 gives a velocity of
            // length 4 toward it and a move_through_time of 3 s.
            moving_vel = move_pos2_ending.position - Marisa.position;
            moving_vel = moving_vel.normalized * moving_vel_length;
            move_through_time = world_reference.dis_of_two(move_pos2_ending.position, Marisa.position) / moving_vel_length;
        }

        void setup_flying_out()
        {
            Vector3 start_pos = Marisa.position;
            Vector3 end_pos = move_pos3_ending.position;
            Vector3 player_pos = world_reference.get_player_pos();
            // The points are relative to Marisa's current position, and the duration uses the
            // straight distance from her to move_pos3_ending.
            Marisa_route_helper.set_point_relative(flying_out_moving_out_vec1.get(),end_pos - start_pos + flying_out_moving_out_vec2.get() ,move_pos3_ending.position - start_pos);
            float travel_dis = world_reference.dis_of_two(move_pos3_ending.position - start_pos, Vector3.zero);
            move_t = travel_dis / moving_vel_length;
            Marisa_route_helper.set_speed_and_time(0, 1, 1 / move_t);
        }

        void set_cake_route()
        {
            Vector3 Marisa_pos = Marisa.position;
            Vector3 player_pos = world_reference.get_player_pos();
            Cake.position = Marisa_pos;
            // The curve gets the player's transform as Move_parent, with points running from the
            // cake's start at Marisa to the player's current position.
            Cake_route_helper.Move_parent = world_reference.get_player().transform;
            Cake_route_helper.set_point_relative(cake_out_vec1.get(), cake_out_vec2.get() + player_pos - Marisa_pos, player_pos - Marisa_pos);
        }

        IEnumerator delayed_send_cake()
        {
            // Placement and route setup happen after the wait, so the cake starts from where
            // Marisa is at that moment, not where she was when flying_out ran.
            yield return new WaitForSeconds(delayed_time);
            Cake.gameObject.SetActive(true);
            set_cake_route();
            Cake_route_activator.start_coroutine();
        }
    }
}
