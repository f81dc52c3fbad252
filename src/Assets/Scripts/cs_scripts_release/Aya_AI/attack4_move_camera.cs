/*
 * Boss state that steers a separate camera object toward the player by setting the camera's
 * Rigidbody2D velocity each frame. Once the camera's flat distance to the player falls below
 * attack4_dis_to_take_picture, it hands off to attack4_take_picture_start. The boss's own movement
 * is stopped on both entry and exit.
 */
using alice;
using UnityEngine;


namespace Aya{
    public class attack4_move_camera: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;

        public Vector3 start_pos;
        public GameObject camera;
        public Rigidbody2D camera_rig;
        public attack4_move_camera(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            camera = static_parameter.camera;
            camera_rig = camera.GetComponent<Rigidbody2D>();
        }

        public int GetPriority(){
            return manager.priority_list["attack4_move_camera"];
        }

        
        public void OnEnter(){
            manager.stopMove();
        }

        public void OnUpdate(){
            move_camera_towards_player();
            if (check_camera_take()){
                manager.TransitionState("attack4_take_picture_start");
                return;
            }
        }

        public void OnFixedUpdate(){

        }

        public void OnExit(){
            manager.stopMove();
            // A speed of 0 zeroes the camera's velocity, so it halts where the chase ended instead
            // of drifting on.
            move_camera(Vector3.up, 0);
        }

        public void move_camera_towards_player(){
            Vector3 target = world_reference.get_player_pos();
            Vector3 cam_pos = camera.transform.position;
            Vector3 cam_forward = (target - cam_pos).normalized;
            
            move_camera(cam_forward, parameter.fly_speed);
        
        }

        public void move_camera(Vector3 dir, float speed){
            // Only x and y of dir are used, and they are normalized again, so the speed is exactly
            // the value given; e.g. dir (3,4,5) at speed 2 gives velocity (1.2, 1.6).
            camera_rig.velocity = new Vector2(dir.x, dir.y).normalized * speed;
        }


        public bool check_camera_take(){
            // Only a distance strictly below the threshold counts as in range; a distance exactly
            // equal to it does not.
            if (get_dis_to_cam_2d(world_reference.get_player_pos()) >= parameter.attack4_dis_to_take_picture){
                return false;
            }
            return true;
        }

        public float get_dis_to_cam_2d(Vector3 target){
            // z is cleared on both points, so depth never counts toward the distance.
            target.z = 0;
            Vector3 cam_pos = camera.transform.position;
            cam_pos.z = 0;

            return (target-cam_pos).magnitude;
        }


    }
}
