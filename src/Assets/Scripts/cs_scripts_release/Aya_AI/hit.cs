/*
 * Boss states for reactions and movement outside the attack script. hit freezes the boss facing
 * Alice for still_time_after_hit, then resumes through back_to_latest_attack_root. hit_and_fall
 * switches gravity on and returns to attack_root on landing or after 3 seconds. The two back-flip
 * states launch the boss along back_flip_dir, mirrored by its side of the player; the counter
 * version is faster, sets invinciable and clears hit_record. death stops the boss and deactivates
 * its GameObject after death_time. intermediate only asks the manager to pick the next state. Both
 * hit states hide any shown skill names on entry.
 */
using Aya;
using UnityEngine;

namespace Aya{
    public class hit: enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        float timer;
        public hit(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["hit"];
        }

        public void OnEnter(){
            manager.hide_all_skill_name();
            timer = 0;
            static_parameter.animator.Play("Base Layer.Aya_hit");
            manager.rig.velocity = new Vector2(0,0);
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate(){
            timer += Time.deltaTime;
            // Resumes through back_to_latest_attack_root rather than a plain attack_root
            // transition.
            if (timer >= parameter.still_time_after_hit){
                manager.back_to_latest_attack_root();
            }
        }
        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            
        }
    }

    public class hit_and_fall: enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        float timer;
        public hit_and_fall(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["hit_and_fall"];
        }

        public void OnEnter(){
            manager.hide_all_skill_name();
            timer = 0;
            static_parameter.animator.Play("Base Layer.Aya_hit_fall");
            // Gravity scale 1 makes the boss drop; attack5_move_to_point's OnExit is one place
            // that sets it back to 0.
            manager.rig.gravityScale = 1;
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate(){
            timer += Time.deltaTime;
            if (manager.on_ground()){
                manager.TransitionState_strong("attack_root");
            }
            // Landing or 3 seconds in this state, whichever comes first, ends the fall.
            if (timer >= 3){
                manager.TransitionState_strong("attack_root");
            }
        }
        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
        }
    }

    public class counter_back_flip: enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        Vector2 move_dir;
        public counter_back_flip(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            
        }

        public int GetPriority(){
            return manager.priority_list["counter_back_flip"];
        }

        public void OnEnter(){
            // Set for the whole counter flip; OnExit clears it.
            parameter.invinciable = true;
            static_parameter.animator.Play("Base Layer.Aya_counter_back_flip");
            static_parameter.hit_record.Clear();
            move_dir = static_parameter.back_flip_dir.normalized;
            // back_flip_dir is used as set when the boss is to the right of the player and
            // mirrored in x otherwise, so one configured direction serves both sides. The move is
            // issued only once, on entry.
            if ((manager.transform.position - world_reference.get_player_pos()).x > 0){
                manager.MoveAt(move_dir, static_parameter.back_flip_speed);
            }
            else{
                move_dir.x = -1 * move_dir.x;
                manager.MoveAt(move_dir, static_parameter.back_flip_speed);
            }
        }

        public void OnUpdate(){
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            parameter.invinciable = false;
        }
    }




    public class back_flip: enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        Vector2 move_dir;
        public back_flip(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            
        }

        public int GetPriority(){
            return manager.priority_list["back_flip"];
        }

        public void OnEnter(){

            static_parameter.animator.Play("Base Layer.Aya_back_flip");
            move_dir = static_parameter.back_flip_dir.normalized;
            if ((manager.transform.position - world_reference.get_player_pos()).x > 0){
                // Same launch as counter_back_flip but at two thirds of the speed, e.g. 9 becomes
                // 6, and without setting invinciable or clearing hit_record.
                manager.MoveAt(move_dir, static_parameter.back_flip_speed*2/3);
            }
            else{
                move_dir.x = -1 * move_dir.x;
                manager.MoveAt(move_dir, static_parameter.back_flip_speed*2/3);
            }
        }

        public void OnUpdate(){
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
        }
    }




    public class death: enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        float timer;
        public death(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["death"];
        }

        public void OnEnter(){
            timer = 0;
            static_parameter.animator.Play("Base Layer.Aya_idle");
            manager.rig.velocity = new Vector2(0,0);
            manager.ignore_play_bullet();
        }

        public void OnUpdate(){
            timer += Time.deltaTime;
            if (timer >= parameter.death_time){
                // After death_time seconds the whole boss GameObject is deactivated.
                manager.gameObject.SetActive(false);
            }
        }
        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            
        }
    }



    /// <summary>
    /// Typed against enemy_AI rather than Aya_AI, so it only needs an "intermediate" key in the
    /// manager's priority_list. On entry it just asks the manager to choose the next state.
    /// </summary>
    public class intermediate: enemy_states{
        enemy_AI manager;
        public intermediate(enemy_AI in_manager){
            manager = in_manager;
        }

        public int GetPriority(){
            return manager.priority_list["intermediate"];
        }

        public void OnEnter(){
            manager.check_for_transistion();
        }

        public void OnUpdate(){

        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            
        }
    }



}
