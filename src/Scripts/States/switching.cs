using UnityEngine;

namespace alice
{
    /*
    change the current partner. 
    This is done by calling a function and starting an animation.
    */
    public class switching : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;
        public int GetPriority(){
            // Priority 40 rejects every normal transition of lower priority. FSM also ignores
            // damage while in this state.
            return 40;
        }

        /// <summary>
        /// This default is overwritten by set_pos_minion_used with the crystal's total time.
        /// </summary>
        public float switch_time = 1;
        public float switch_animation_time = 0.4f;

        float timer;

        //stored reference from the crystal used for switch.
        GameObject pos_minion_used;

        float entering_drag;

        public switching(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        //play animation and display marker 
        public void OnEnter()
        {
            //display mouse marker
            static_parameter.mark_adder.SetActive(true);
            //player animation
            static_parameter.animator.Play("Base Layer.switch");
            
            //set time to 0
            timer = 0;
            
            //remove drag while switching
            entering_drag = manager.rig.drag;
            // Drag is saved here and restored in OnExit.
            manager.rig.drag = 0;
        }
        
        //called during update
        public void OnUpdate()
        {
            //if left mouse is clicked and the desired skill is unlocked
            if(Input.GetMouseButtonDown(0) && parameter.switch_attack_unlocked)
            {
                //start_switch_attack_process notifies the crystal
                //and transitions to the switch attack state
                start_switch_attack_process();
                return;
            }

            //after the effect of switching,  transition back to the next state
            if(timer >= switch_time)
            {
                // The timer is checked before it is incremented, so the exit happens one frame
                // after switch_time is reached. No return follows.
                manager.TransitionState_strong(StateType.intermediate);
            }

            timer += Time.deltaTime;

            //check in-situation animation
            if(timer >= switch_animation_time)
            {
                //garenteed current animation is still playing so not lacking behind.
                static_parameter.animator.Play("Base Layer.jump");
            }
        }

        public void OnFixedUpdate()
        {}

        //state exit. reset states
        public void OnExit()
        {
            //hide mouse reticule
            static_parameter.mark_adder.SetActive(false);

            //set state back
            pos_minion_used = null;
            // pos_minion_used is cleared on exit. set_pos_minion_used must run again before a
            // click can start switch_attack, because start_switch_attack_process dereferences it.
            manager.rig.drag = entering_drag;
        }

        public void set_pos_minion_used(GameObject pos_minion)
        {
            pos_minion_used = pos_minion;
            //switch time is the total time of the crystal
            switch_time = (pos_minion_used.GetComponent("static_minion_pos_minion") as static_minion_pos_minion).get_tot_time();

        }

        public void start_switch_attack_process()
        {
            (pos_minion_used.GetComponent("static_minion_pos_minion") as static_minion_pos_minion).switch_attack_called();
            
            manager.TransitionState_strong(StateType.switch_attack);
        }

    }

}
