/*
 * Guard state: Chen stops, keeps turning toward alice_reference.instance and counts the blocked
 * hits reported through hit(). The state ends when block_time elapses, going to attack if the
 * manager reports the player in range and to attack_root otherwise. It ends earlier, going to
 * attack_after_block, once hit_count reaches max_hit_in_block.
 */
using UnityEngine;
namespace Chen{
    public class block:enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;

        float timer;
        float hit_count;
        public block(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
            
        }
        public int GetPriority(){
            return manager.priority_list["block"];
        }

        public void OnEnter(){
            timer=0;
            hit_count=0;
            static_parameter.animator.Play("Base Layer.Chen_block");
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate(){
            manager.FlipTo(alice_reference.instance.transform.position);
            timer+=Time.deltaTime;
            // Checked before the hit count. If block_time runs out in the same frame that the hit
            // limit is reached, the timeout branch wins and no counter-attack follows.
            if(timer>=parameter.block_time){
                if(manager.in_range){
                    manager.TransitionState_strong("attack");
                }
                else{
                    manager.TransitionState_strong("attack_root");
                }
               
                return;
            }
            if(hit_count>=parameter.max_hit_in_block){
                manager.TransitionState_strong("attack_after_block");
                return;
            }
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            
        }
        /// <summary>
        /// Called from outside while blocking. Playing at normalized time 0 restarts the
        /// blocked-hit effect for every hit. The new count is only acted on in the next OnUpdate.
        /// </summary>
        public void hit(){
            static_parameter.animator.Play("sound_and_effect.Chen_hit_effect1_blocked",-1,0.0f);
            
            
            hit_count+=1;
        }

       
    }
}
