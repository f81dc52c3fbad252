/*
 * Dispatches through a fixed attack sequence: each entry looks up the name at attack_idx and
 * forces a strong transition to it, and each exit advances the index so the next entry picks the
 * following step. Two sequences exist. The first is used until health drops below half of
 * max_health, after which the second runs from its start. resetAttackRoot goes back to the first
 * sequence at index 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Chen{
    public class attack_root:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        bool attacked;
        bool second_stage;
        /// <summary>
        /// Holds nine names once the constructor finishes, because one more entry is appended after
        /// the second list is filled.
        /// </summary>
        public List<string> attack_sequence1=new List<string>();
        public List<string> attack_sequence2=new List<string>();
        int attack_idx;
        public attack_root(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;

            attack_sequence1.Add("chase");
            attack_sequence1.Add("chase");
            attack_sequence1.Add("block");
            attack_sequence1.Add("chase");
            attack_sequence1.Add("turn_to_cat");
            attack_sequence1.Add("turn_to_cat");
            attack_sequence1.Add("chase");
            attack_sequence1.Add("attack3_turn_to_cat");
            attack_sequence2.Add("attack4_turn_to_cat");
            attack_sequence2.Add("chase");
            attack_sequence2.Add("attack5_turn_to_cat");
            attack_sequence2.Add("attack5_turn_to_cat");
            attack_sequence2.Add("chase");
            attack_sequence2.Add("block");

            attack_sequence1.Add("attack3_turn_to_cat");

            attack_idx=0;
        }
        public int GetPriority(){
            return manager.priority_list["attack_root"];
        }

        public void OnEnter(){
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            // The phase switch is one-way inside this class: only resetAttackRoot clears
            // second_stage. Example: max_health 100 and health 49 give 49 < 50, so the index
            // resets to 0 and the second sequence starts with attack4_turn_to_cat.
            if(!second_stage&&manager.parameter.health<(manager.parameter.max_health)/2){
                second_stage=true;
                attack_idx=0;
            }
            
            if(!second_stage){
                manager.TransitionState_strong(attack_sequence1[attack_idx]);
                return;
            }
            manager.TransitionState_strong(attack_sequence2[attack_idx]);
           
        }

        public void OnUpdate(){
             
        }
        public void OnFixedUpdate(){

        }

        
        /// <summary>
        /// Advanced on leaving, so the next entry dispatches the following step, and modulo wraps
        /// it. With nine phase-one entries, index 8 becomes (8+1)%9 = 0. After a phase switch, the
        /// dispatched index 0 becomes 1 here.
        /// </summary>
        public void OnExit(){
            if(!second_stage){
                attack_idx=(attack_idx+1)%(attack_sequence1.Count);
                return;
            }
            attack_idx=(attack_idx+1)%(attack_sequence2.Count);
        }

        public void resetAttackRoot(){
            attack_idx=0;
            second_stage=false;
        }
    }
}
