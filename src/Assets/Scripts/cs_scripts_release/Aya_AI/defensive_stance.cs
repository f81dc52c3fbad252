/*
 * Base boss states around the attack script. attack_root holds a fixed, looping list of state
 * names and, on entry, switches straight to the one at attack_idx. Its OnExit advances the index,
 * so states that return to attack_root walk the boss through the list one entry at a time. idle
 * holds the boss still with its invinciable flag set. wind_blow and attack are plain timers that
 * go back to attack_root.
 */
using Aya;
using System.Collections.Generic;
using UnityEngine;




namespace Aya{
    public class idle: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        float timer;
        public idle(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["idle"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Aya_idle");
            manager.rig.velocity = new Vector2(0,0);
            timer = 0;
            parameter.invinciable = true;
        }

        public void OnUpdate(){
            if (timer >= parameter.idle_time){
                manager.TransitionState("idle");
            }
            timer += Time.deltaTime;
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            parameter.invinciable = false;
        }
    }




    public class attack_root: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;

        //设置攻击栈
        public List<string> attack_sequence;

        /// <summary>
        /// Indices in attack_sequence where each action group begins: 0 shoot-point moves, 4 the
        /// first attack2 group, 15 the attack3 group, 23 the second attack2 group, 30 the attack5
        /// group. They have to be shifted whenever entries are added or removed before them.
        /// </summary>
        public List<int> new_action_starter;
        int attack_idx;
        bool attacked;


        public attack_root(Aya_AI in_manager){
            attack_sequence = new List<string>();
            new_action_starter = new List<int>{0,4,15, 23, 30};
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            //开始填充attack_list, 确保每一个state都能加入到列表中
            attack_sequence.Add("move_to_shoot_point");
            attack_sequence.Add("move_to_shoot_point");

            attack_sequence.Add("kick");
            attack_sequence.Add("back_flip");


            

            attack_sequence.Add("attack2_start");
            attack_sequence.Add("attack2_jump");
            attack_sequence.Add("attack2_kick");
            attack_sequence.Add("attack2_kick_end");
            attack_sequence.Add("attack2_start");
            attack_sequence.Add("attack2_kick");
            attack_sequence.Add("attack2_kick_end");

            attack_sequence.Add("attack2_start");
            attack_sequence.Add("attack2_jump");
            attack_sequence.Add("attack2_kick");
            attack_sequence.Add("attack2_kick_end");

            attack_sequence.Add("attack3_move_to_point");
            attack_sequence.Add("back_flip");
            attack_sequence.Add("attack3_move_to_point");
            attack_sequence.Add("back_flip");
            attack_sequence.Add("attack3_move_to_point");
            attack_sequence.Add("back_flip");
            attack_sequence.Add("attack3_move_to_point");
            attack_sequence.Add("back_flip");

            attack_sequence.Add("attack2_start");
            attack_sequence.Add("attack2_jump");
            attack_sequence.Add("attack2_kick");
            attack_sequence.Add("attack2_kick_end");

            attack_sequence.Add("attack2_start");
            attack_sequence.Add("attack2_kick");
            attack_sequence.Add("attack2_kick_end");

            attack_sequence.Add("attack5_move_to_point");
            attack_sequence.Add("Aya_attack5_charge");
            attack_sequence.Add("Aya_attack5_blow");
            attack_sequence.Add("Aya_attack5_cam_shoot");

            attack_idx = 0;
        }

        public int GetPriority(){
            return manager.priority_list["attack_root"];
        }

        public void OnEnter(){
            manager.rig.velocity = new Vector2(0,0);
            // attack_root only dispatches: it leaves at once for the scripted state, and the index
            // advanced in OnExit makes each later return play the next entry.
            manager.TransitionState_strong(attack_sequence[attack_idx]);
        }

        public void OnUpdate(){
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            // Wraps over all 34 entries, so after Aya_attack5_cam_shoot at index 33 the script
            // starts again at index 0.
            attack_idx = (attack_idx+1)%attack_sequence.Count;
        }

        /// <summary>
        /// Moves attack_idx forward, wrapping, to the nearest group start at or after it; e.g. 17
        /// becomes 23, while 4 stays 4. The loop ends because every listed start is below the list
        /// length.
        /// </summary>
        public void setToNewAction(){
            int tp_idx = attack_idx;
            int attack_s_count = attack_sequence.Count;
            while (!new_action_starter.Contains(tp_idx)){
                tp_idx = (tp_idx + 1)%attack_s_count;
            }
            attack_idx = tp_idx;
        }
    }

    public class wind_blow: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        float timer;
        public wind_blow(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["wind_blow"];
        }

        public void OnEnter(){
            timer = 0;
        }

        public void OnUpdate(){
            if (timer >= parameter.wind_blow_t){
                // Returns to attack_root once wind_blow_t seconds have built up.
                manager.TransitionState_strong("attack_root");
            }
            timer += Time.deltaTime;
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            
        }
    }

    public class attack: Aya_states, enemy_states{
        Aya_AI manager;
        Aya_Parameter parameter;
        Aya_static_Parameter static_parameter;
        public bool jumped;
        float timer;
        public attack(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["attack"];
        }

        public void OnEnter(){
            timer = 0;
        }

        public void OnUpdate(){
            // Falls back to attack_root after a fixed 3 seconds unless to_next_state is called
            // earlier.
            if (timer > 3){
                manager.TransitionState_strong("attack_root");
            }
            timer += Time.deltaTime;
        }

        public void OnFixedUpdate(){
            
        }

        public void OnExit(){
            
        }

        public void to_next_state(){
            
            manager.TransitionState_strong("attack_root");
        }
    }
}
