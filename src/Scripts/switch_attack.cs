using UnityEngine;

namespace alice
{
    /*
    Riding a crystal while continously attacks
    */
    public class switch_attack : alice_states
    {
        //key dependency
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        //velocity of alice during attack (in scalar form)
        public float attack_velocity;
        //direction of alice during attack (in vector form)
        public Vector2 attack_dir;

        float _timer;

        //reference to which crystal alice is riding.
        //used to manage the behaviour of the crystal and calculate time when alice is removed from the crystal automatically
        public GameObject pos_minion_used;

        //total time of the switch attack
        float tot_switch_attack_time;

        public switch_attack(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

        }
        public int GetPriority()
        {
            // Priority 39 blocks normal transitions below it. This is why was_hit switches to hit
            // with the strong call.
            return 39;
        }
        /// <summary>
        /// The duration is the crystal's remaining time plus switch_attack_time, for example 0.3 +
        /// 1.5 = 1.8 s. pos_minion_used must be set before entry.
        /// </summary>
        public void OnEnter()
        {
            //total time alice spent on this attack
            tot_switch_attack_time = (pos_minion_used.GetComponent("static_minion_pos_minion") as static_minion_pos_minion).get_remaining_time() + parameter.switch_attack_time;
            _timer = 0;

            //transfomr to vector and scalar
            attack_velocity = manager.rig.velocity.magnitude;
            // A zero entry velocity gives a zero direction, so alice hovers in place for the whole
            // duration.
            attack_dir = manager.rig.velocity.normalized;

            //change alice's gravity to none so it doesn't dip
            manager.rig.gravityScale = 0;

            //limit the speed of alice's switch attack
            if(attack_velocity > parameter.switch_attack_max_speed)
            {
                // Only the magnitude is capped. The direction is kept.
                manager.rig.velocity = attack_dir * parameter.switch_attack_max_speed;
                attack_velocity = parameter.switch_attack_max_speed;
            }

            //send attack data when alice is using the crystal
            manager.transform.GetChild(3).GetChild(1).gameObject.GetComponent<switch_attack_helper>().attack(manager.rig.velocity, tot_switch_attack_time);
        }
        public void OnUpdate()
        {
            //when the time is over, transition to flying after the switch
            if(_timer >= tot_switch_attack_time)
            {
                manager.TransitionState_strong(StateType.fly_after_switch);
            }
            else
            {
                _timer += Time.deltaTime;
                // Velocity is reapplied every Update so that collisions and forces cannot change
                // the path.
                moveAt(attack_dir, attack_velocity);
            }
        }

        private void moveAt(Vector2 attack_dir, float speed){
            manager.rig.velocity = attack_dir * speed;
        }

        
        public void OnFixedUpdate()
        {
        }
        public void OnExit()
        {
            //when state exited, set alice's gravity back to normal
            manager.rig.gravityScale = 1;
        }

        public void set_pos_minion_used(GameObject pos_minion)
        {
            pos_minion_used = pos_minion;
        }
    }
}
