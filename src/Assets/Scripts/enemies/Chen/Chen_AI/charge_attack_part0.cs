/*
 * Jump phase of the charge attack. On entry it picks whichever of mark1 and mark2 is nearer,
 * builds four control points from the current position to that mark's x, and has the manager
 * ignore player bullets. Each frame it places the transform at Route.direct_get along those
 * points, using the elapsed fraction of charge_attack_part0_jump_time. Once that time is exceeded
 * it moves on to charge_attack_part1, and leaving restores bullet handling.
 */
using UnityEngine;

namespace Chen{
    public class charge_attack_part0:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        Vector3 pos1,pos2,pos3,pos4;
        float timer;
        public charge_attack_part0(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["charge_attack_part0"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_jump");
            Vector3 target_pos=get_taget_pos();
            assignVectors(manager.transform.position,target_pos);
            timer=0;
            manager.ignore_play_bullet();

        }

        public void OnUpdate(){
            // The position is set before the timer advances, so the first frame puts Chen at pos1.
            // A fraction of exactly 1 is only sampled if a frame lands on the end time.
            if(timer<=parameter.charge_attack_part0_jump_time){
            manager.transform.position=Route.direct_get(pos1,pos2,pos3,pos4,timer/parameter.charge_attack_part0_jump_time);
            timer+=Time.deltaTime;
            }
            else{
                manager.TransitionState("charge_attack_part1");
            }
             
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            manager.reset_ignore_play_bullet();
        }
        /// <summary>
        /// Shapes the arc: pos2 and pos3 sit one unit above the start, pos2 a
        /// line_indicator_por_close share of the way out and pos3 a line_indicator_por_far share
        /// back from the end. pos4 ends at the target x at the start height. Example: start x 0,
        /// target x 10 and both shares 0.25 give pos2 (2.5, y+1) and pos3 (7.5, y+1).
        /// </summary>
        public void assignVectors(Vector3 Chen_pos,Vector3 target_pos){
            float horizontal=target_pos.x-Chen_pos.x;//horizontal is negant it the target position is on the left of the Chen_pos
            pos1=Chen_pos;
            pos2.x=Chen_pos.x+horizontal*parameter.line_indicator_por_close;
            pos2.y=pos1.y+1;
            pos3.x=target_pos.x-horizontal*parameter.line_indicator_por_far;
            pos3.y=pos1.y+1;
            pos4=target_pos;
            pos4.y=pos1.y;
        }

        /// <summary>
        /// Keeps the current y and z and changes only x. Equal distances go to mark1.
        /// </summary>
        private Vector3 get_taget_pos(){
            float dis_left=manager.compute_dis_2D(manager.transform.position,static_parameter.mark1.position);
            float dis_right=manager.compute_dis_2D(manager.transform.position,static_parameter.mark2.position);
            Vector3 ret=manager.transform.position;
            if(dis_left>dis_right){//closer to right
                ret.x=static_parameter.mark2.position.x;
            }
            else{//closer to left
                ret.x=static_parameter.mark1.position.x;
            }
            return ret;
        }

       
    }
}
