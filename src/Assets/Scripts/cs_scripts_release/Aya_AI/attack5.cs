/*
 * Four boss states that attack_root runs back to back as the attack5 group: move to a camera
 * point, charge, blow, camera shot. attack5_move_to_point flies in a fixed direction toward the
 * next point in camera_pos_ls for as long as that distance takes at fly_speed. Aya_attack5_charge
 * dives at the player's predicted position until grounded. Aya_attack5_blow faces the player,
 * plays a wind animation and clears attack5_blocked. Aya_attack5_cam_shoot works only while Alice
 * is in her extra state: it slides the camera from the boss onto the player through a timed
 * sub-sequence of camera effect animations.
 */
using alice;
using UnityEngine;


namespace Aya{
    public class attack5_move_to_point: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        public Vector3 end_pos;
        /// <summary>
        /// Not reset in OnEnter, so it persists across entries. OnExit advances it modulo the
        /// number of points, so with three points the targets cycle 0, 1, 2, 0.
        /// </summary>
        public int camera_pos_idx;
        float timer;
        float move_time;
        public Vector3 move_dir;
        public attack5_move_to_point(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            camera_pos_idx = 0;
        }

        public int GetPriority(){
            return manager.priority_list["attack5_move_to_point"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.attack3.Aya_fly_up");
            end_pos = static_parameter.camera_pos_ls[camera_pos_idx].position;
            // Flight time is distance divided by speed; e.g. 12 units at fly_speed 4 gives 3
            // seconds of movement before the return to attack_root.
            move_time = manager.distance_to_target2D(end_pos) / parameter.fly_speed;
            // The direction is fixed at entry, so the flight is a timed straight line and nothing
            // checks that end_pos was actually reached.
            move_dir = end_pos - manager.transform.position;
            manager.FlipTo(end_pos);
            timer = 0;
            manager.change_blow_dir(new Vector2(20,20));
        }

        public void OnUpdate(){
            if (timer >= move_time){
                manager.TransitionState_strong("attack_root");
                return;
            }

            manager.MoveAt(move_dir, parameter.fly_speed);

            timer += Time.deltaTime;
        }

        public void OnFixedUpdate(){

        }

        public void OnExit(){
            // Gravity and velocity are zeroed so the boss hangs where the flight stopped.
            manager.rig.gravityScale = 0;
            manager.rig.velocity = Vector2.zero;
            camera_pos_idx = (camera_pos_idx+1)%static_parameter.camera_pos_ls.Count;

        }



    }



    public class Aya_attack5_charge: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        Vector3 charge_dir;
        public Aya_attack5_charge(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["Aya_attack5_charge"];
        }

        public void OnEnter(){
            Vector3 player_pos = world_reference.get_player_pos();
            Vector3 self_pos = manager.transform.position;
            //仅计算水平方向
            player_pos.z = 0;
            self_pos.z = 0;
            Vector3 dif = player_pos - self_pos;
            // A player level with or above the boss is treated as one unit below it. dif only
            // feeds the travel-time estimate; e.g. dif (3, 2) becomes (3, -1), its magnitude is
            // about 3.16, and at charge_speed 10 need_t is about 0.32 s.
            if (dif.y >= 0){
                dif.y = -1;
            }

            float need_t = dif.magnitude / parameter.charge_speed;

            // Aims from the boss's current position at where predict_player_pos_2d places the
            // player after need_t. This direction stays fixed for the whole charge.
            charge_dir = manager.predict_player_pos_2d(need_t) - (Vector2)self_pos;

        }

        public void OnUpdate(){
            manager.MoveAt(charge_dir, parameter.charge_speed);

            // Touching ground is the only exit, and it is checked after each frame's move.
            if (manager.on_ground()){
                manager.TransitionState_strong("attack_root");
            }
        }

        public void OnFixedUpdate(){

        }

        public void OnExit(){
            manager.stopMove();
        }

    }

    public class Aya_attack5_blow: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        public Aya_attack5_blow(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["Aya_attack5_blow"];
        }

        public void OnEnter(){
            manager.FlipTo(world_reference.get_player_pos());
            static_parameter.animator.Play("Base Layer.wind_blow_2");
            // Cleared at the start of each blow, so a block registered in an earlier cycle is not
            // left set.
            static_parameter.attack5_blocked = false;
        }

        public void OnUpdate(){
        }

        

        public void OnFixedUpdate(){

        }

        public void OnExit(){
            manager.stopMove();
        }



    }

    public class Aya_attack5_cam_shoot: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        int state_of_cam;//0 starting, 1 adjusting, 2 taking, 3 out

        public GameObject camera;
        public Rigidbody2D camera_rig;
        public float timer;
        public bool blocked;

        public Aya_attack5_cam_shoot(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            camera = static_parameter.camera;
            camera_rig = camera.GetComponent<Rigidbody2D>();
        }

        public int GetPriority(){

            return manager.priority_list["Aya_attack5_cam_shoot"];
        }

        public void OnEnter(){

            // The empty branch means carry on. If Alice is not in her extra state, the shot is
            // skipped and control returns to attack_root before the camera is moved or any
            // animation plays.
            if (alice_reference.instance.GetComponent<alice.FSM>().check_in_state(alice.StateType.extra))
            {
                
            }
            else{
                Debug.Log(alice_reference.instance.GetComponent<alice.FSM>().currentState_name);
                Debug.Log("alice not in blown up state");
                manager.TransitionState_strong("attack_root");
                return;
            }

            static_parameter.animator.Play("Base Layer.Aya_cam_shot");
            static_parameter.camera.transform.position = manager.transform.position;
            state_of_cam = 0;
            timer = 0;
            static_parameter.animator.Play("effects.Aya_camera_start");
            blocked = false;
            
        }

        public void OnUpdate(){
            Debug.Log(state_of_cam);
            timer += Time.deltaTime;
            // Phase 0 waits attack5_adjust_camera_time. The return skips the rest of this frame,
            // so phase 1 starts next frame with a fresh timer.
            if (state_of_cam == 0){
                if (timer >= parameter.attack5_adjust_camera_time){
                    state_of_cam = 1;
                    timer = 0;
                    return;
                }
            }
            if (state_of_cam == 1){
                // Phase 1 lasts attack5_move_camera_time plus attack5_hold_after_move_time. With
                // 0.5 and 0.3, the camera slides for 0.5 s, follows the player for 0.3 s, and then
                // the shot begins.
                move_cam_to_player_Lerp(timer/parameter.attack5_move_camera_time);
                if (timer >= parameter.attack5_move_camera_time + parameter.attack5_hold_after_move_time){
                    state_of_cam = 2;
                    // Starts the take animation slightly in, at normalized time 0.02; layer -1
                    // lets the Animator pick the layer that holds a state with this name.
                    static_parameter.animator.Play("effects.Aya_camera_take", -1, 0.02f);
                    timer = 0;
                    return;
                }
                //被阻挡了, 直接切掉
                else if (!alice_reference.instance.GetComponent<alice.FSM>().check_in_state(alice.StateType.extra)){
                    // Phase 3 has no branch in OnUpdate, so from here on the camera is no longer
                    // moved and only the end animation runs.
                    state_of_cam = 3;
                    static_parameter.animator.Play("effects.Aya_camera_end", -1, 0.1f);
                }
            }

            if (state_of_cam == 2){
                keep_cam_at_player();
                // Phase 2 keeps the camera on the player for attack5_take_camera_time, then plays
                // the end animation from normalized time 0.1.
                if (timer >= parameter.attack5_take_camera_time){
                    static_parameter.animator.Play("effects.Aya_camera_end", -1, 0.1f);

                    state_of_cam = 3;
                    timer = 0;
                }
            }
        }
        


        public void OnFixedUpdate(){
        }


        public void OnExit(){
            // Switches the effects layer to its no-effect state whenever this state is left.
            static_parameter.animator.Play("effects.no effect");
        }

        /// <summary>
        /// Blends x and y from the boss's position to the player's; e.g. por 0.5 puts the camera
        /// midway. The boss position is read again each frame, so the start point follows the boss.
        /// Any por above 1 simply pins the camera on the player.
        /// </summary>
        void move_cam_to_player_Lerp(float por){
            //准备参考点以及基础信息
            if (por > 1){
                keep_cam_at_player();
                return;
            }

            Vector3 player_pos = world_reference.get_player_pos();
            Vector3 self_pos = manager.transform.position;
            //仅计算水平方向
            player_pos.z = 0;
            self_pos.z = 0;

            //开始线性移动
            camera.transform.position = Vector3.Lerp(self_pos, player_pos, por);

        }

        void keep_cam_at_player(){
            // Unlike the lerp, this copies the player position including z.
            camera.transform.position = world_reference.get_player_pos();

        }
    }
}
