/*
 * Two player-side states for Alice's FSM. Both are MonoBehaviours whose references must be set
 * through their assign methods before use. blown_up_Alice floats Alice on reduced gravity and
 * shows a block hint beside her. Pressing S while the hint is showing reports the block to the Aya
 * manager and starts a coroutine that extends, holds and retracts an umbrella object between Alice
 * and Aya. The state leaves for intermediate on landing or after cam_taken, and for blown_up after
 * blown_up_tot_t seconds. alice_execute_states waits for Alice to land, slides her over move_t
 * seconds to a point dis_to_launch_attack from the enemy, then plays the execute1 pose.
 */
using Aya;
using System.Collections;
using UnityEngine;


namespace Aya{
    public class blown_up_Alice: MonoBehaviour, alice.alice_states{
        alice.FSM manager;
        alice.Parameter parameter;
        alice.Static_Parameter static_parameter;
        Aya_AI aya_manager;
        public float blown_up_tot_t = 2f;
        public float timer;
        public bool cam_stopped;
        public GameObject umbrella_minion;
        public GameObject block_hint;
        public wind_field wind_field_script;

        public float put_out_t = 0.2f;
        public float max_hold_t = 2f;
        public float retreive_t = 0.2f;
        public float put_out_dis = 0.2f;

        public bool cam_fin;
        public void blown_up_Alice_assign(alice.FSM in_manager,Aya_AI in_aya_manager, GameObject in_umbrella_minion){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            aya_manager = in_aya_manager;
            umbrella_minion = in_umbrella_minion;
        }
        public int GetPriority(){
            return 29;// 59为宽限期, 29为可攻击阁下
        }

        public void OnEnter(){
            manager.static_parameter.animator.Play("Base Layer.jump");
            timer = 0;
            // E.g. initial_gravity 3 and float_portion 0.2 give 0.6 while Alice is blown up;
            // OnExit restores the full value.
            manager.rig.gravityScale = parameter.initial_gravity * parameter.float_portion;
            //使得被打击之后会浮空一段时间
            cam_fin = false;

            block_hint.SetActive(true);
        }

        public void OnUpdate(){
            // The timeout is checked first, so it wins when it falls on the same frame as landing
            // or cam_fin.
            if (timer >= blown_up_tot_t){
                manager.TransitionState_strong(alice.StateType.blown_up);
                return;
            }
            else if (manager.ground() || cam_fin){
                manager.TransitionState_strong(alice.StateType.intermediate);
                return;
            }
            else{
                // Requiring the visible hint allows one block per entry: the hint is hidden here
                // and only shown again in OnEnter.
                if (Input.GetKeyDown(KeyCode.S) && block_hint.activeSelf){
                    aya_manager.attack5_blocked();
                    block_hint.SetActive(false);
                    StartCoroutine(block_the_cam());
                    return;
                }
                if (block_hint.activeSelf){
                    // Keeps the hint one unit to the right of Alice while it is visible.
                    block_hint.transform.position = world_reference.get_player_pos() + Vector3.right * 1;
                }
            }
            timer += Time.deltaTime;
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            manager.rig.gravityScale = parameter.initial_gravity;

            //取消方块出现
            block_hint.SetActive(false);
        }

        /// <summary>
        /// Runs as a coroutine on this component, and OnExit does not stop it, so it can outlast
        /// the state. The whole motion takes about put_out_t + max_hold_t + retreive_t, which is
        /// 2.4 s with the defaults.
        /// </summary>
        IEnumerator block_the_cam(){
            //表现先伸长
            wind_field_script.animator.Play("Base Layer.Aya_player_block");
            //开始伸长
            float timer_s = 0;
            while (timer_s <= put_out_t){
                putting_at_dis(timer_s/put_out_t);
                timer_s += Time.deltaTime;
                yield return null;
            }

            //保持最大长度
            timer_s = 0;
            while (timer_s <= max_hold_t){
                putting_at_dis(1f);
                timer_s += Time.deltaTime;
                yield return null;
            }

            //收回
            timer_s = 0;
            while (timer_s <= retreive_t){
                putting_at_dis(1 - timer_s/retreive_t);
                timer_s += Time.deltaTime;
                yield return null;
            }
            
        }

        /// <summary>
        /// Places the umbrella put_out_dis * por from Alice toward Aya in the xy plane, after
        /// clamping por to [0, 1]; e.g. put_out_dis 0.2 and por 0.5 put it 0.1 units toward Aya.
        /// </summary>
        void putting_at_dis(float por){
            if (por < 0){
                por = 0;
            }

            if (por > 1){
                por = 1;
            }
            Vector3 player_pos = world_reference.get_player_pos();
            Vector3 toward_dir = aya_manager.transform.position - player_pos;
            toward_dir.z = 0;
            Vector3 out_pos =  toward_dir.normalized * put_out_dis * por;

            umbrella_minion.transform.position = player_pos + out_pos;
            // The sprite is mirrored with a negative x scale when Aya is to Alice's right.
            if (toward_dir.x > 0){
                umbrella_minion.transform.localScale = new Vector3(-3, 3, 0);
            }
            else{
                umbrella_minion.transform.localScale = new Vector3(3, 3, 0);
            }
            Quaternion att_rota = world_reference.get_rotation_by_vel(toward_dir, true);
            umbrella_minion.transform.rotation = att_rota;
        }


        public void cam_taken(){
            // Read on the next OnUpdate, which then leaves for intermediate unless the timeout has
            // already passed.
            cam_fin = true;
        }
    }
}



namespace alice{
    public class alice_execute_states: MonoBehaviour, alice_states{
        private FSM manager;
        private Parameter parameter;
        private Static_Parameter static_parameter;

        private default_executable_target execute_manager;
        private execute_helper execute_manager_root;

        //alice在execute1和execute2中, 与敌人的水平距离
        public float dis_to_launch_attack;

        private Vector2 moving_vel;

        private enum state{falling, going_out, making_pose}
        private state currentState;

        private float timer;
        public float move_t = 0.4f;
        private bool move_to_left;
        public void alice_execute_states_assign(FSM in_manager, default_executable_target in_execute_manager, execute_helper in_execute_manager_root){
            manager = in_manager;
            parameter = manager.parameter;
            static_parameter = manager.static_parameter;

            execute_manager = in_execute_manager;
            execute_manager_root = in_execute_manager_root;
        }

        public int GetPriority(){
            return 59;
        }

        public void OnEnter(){
            currentState = state.falling;
            timer = 0;
            getStartMovingInitialized();
        }

        /// <summary>
        /// Only the falling phase is handled per frame. The slide and the pose run in
        /// OnFixedUpdate, so the movement follows the physics step.
        /// </summary>
        public void OnUpdate(){
            if (currentState == state.falling){
                if (manager.ground()){
                    currentState = state.going_out;
                    timer = 0;
                    // The timer is reset here so that the slide is timed from landing, not from
                    // entry.
                    manager.play_animation("switch");
                }
                return;
            }
        }
        


        public void OnFixedUpdate(){
            if (currentState == state.going_out){
                if (timer <= move_t){
                    // The speed equals the size of the velocity, so over move_t Alice covers about
                    // x_d; e.g. x_d 5 and move_t 0.4 give 12.5 units per second.
                    manager.MoveAt(moving_vel, moving_vel.magnitude);
                    timer += Time.fixedDeltaTime;
                    return;
                }

                // Zero speed stops the slide before the pose, and the flip uses the side chosen at
                // entry.
                manager.MoveAt(Vector2.right, 0);
                currentState = state.making_pose;
                manager.play_animation("execute1");
                manager.Flip(move_to_left);
                
            }
        }

        public void OnExit(){

        }

        void getStartMovingInitialized(){
            Vector3 alice_pos = world_reference.get_player_pos();
            Vector2 aya_pos = execute_manager_root.getEnemy().position;
            // The target stays on Alice's side of the enemy. E.g. with the enemy at x 10,
            // dis_to_launch_attack 3 and Alice at x 2, move_to_left is true, end_pos is 7 and x_d
            // is 5.
            move_to_left = alice_pos.x < aya_pos.x;
            float end_pos;
            if (move_to_left){
                end_pos = aya_pos.x - dis_to_launch_attack;
                manager.Flip(false);
            }
            else{
                end_pos = aya_pos.x + dis_to_launch_attack;
                manager.Flip(true);
            }
            float x_d = end_pos - alice_pos.x;
            

            moving_vel = new Vector2(x_d / move_t, 0);
        }

        
    }
}
