using System.Collections.Generic;
using UnityEngine;

namespace alice{
    public class attack : alice_states
    {
        //referencing something
        FSM manager;
        public Parameter parameter;
        Static_Parameter static_parameter;
        
        
        //combo related public variable
        private int attackMode; //current state of combo
        public int attack_num; //number of combo moves

        //launcher related variable
        private GameObject current_attack_launcher; 
        /// <summary>
        /// The children of this object are the launchers, one per combo step, indexed by
        /// attackMode.
        /// </summary>
        Transform launcher_parent; //parent of all launchers

        //timer for launch criterion
        private float timer;
        private float timer_exit_time_next_attack; 
        private float timer_exit_time_move; 
        private float timer_exit_time_normal_exit; 
        
        //acitivation state
        private bool allow_move; //allow move normally in this combo

        //to control alice's jump height.
        //when equal -1, the jump height become lower.
        //when equal -2, alice begin falling quicker high in the air
        private int vertical_input;


        //basic attack initialization
        public attack(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            

            //get launcher reference
            launcher_parent = alice_reference.instance.transform.GetChild(4);

            //detect current animation mode
            attackMode = -1;

            //get the combo length by setting the total number of launcher references 
            //note the child component of one launcher is the basic structure of all basic attacks
            attack_num = launcher_parent.childCount - 1;
            


            timer = 0;
            vertical_input = 0;
            allow_move = false;
        }
        public int GetPriority(){
            return 20;
        }

        //check attack combo state, identify correct launcher and play correct basic attack
        public void OnEnter()
        {

            //determine what state the combo is at
            check_attackMode();
            // attackMode runs from 0 to attack_num - 1, where attack_num is childCount - 1. With 4
            // children, steps 0, 1 and 2 are used.
            current_attack_launcher = launcher_parent.GetChild(attackMode).gameObject;
            
            //by default, don't allow move
            allow_move = false;

            //record current time
            timer = Time.time;

            //different combo allow for different time seperation on different operation
            //get such attributes from current attack launcher
            List<float> exit_times = current_attack_launcher.GetComponent<basic_attack_base>().return_times();
            // exit_times needs at least three entries: next-attack window, move start and normal
            // exit. Entering at t=10 with {0.2, 0.4, 0.6}: W jumps before 10.2, a click continues
            // the combo after 10.2, moving is allowed after 10.4, and the attack auto-exits after
            // 10.6.
            timer_exit_time_next_attack = timer + exit_times[0];
            timer_exit_time_move = timer + exit_times[1];
            timer_exit_time_normal_exit = timer + exit_times[2];
            
            //alice is about to attack, so switch to attacking gravity and slow down a little bit
            manager.rig.gravityScale = parameter.attack_fall_speed;
            // The gravity set just above stays until OnExit restores initial_gravity.
            static_parameter.animator.Play(current_attack_launcher.GetComponent<basic_attack_base>().get_animation_name());


            //if it is facing right
            if(parameter.face_right){
                //shoot and directory toword right
                current_attack_launcher.GetComponent<basic_attack_base>().shoot(Vector3.zero, Vector3.right);
            }else{
                //shoot and directory toword left
                current_attack_launcher.GetComponent<basic_attack_base>().shoot(Vector3.zero, Vector3.left);
            }

            minion_follow_attack_manager.instance.call_for_attack();
            
            
        }

        /*
        listed all the basic attacks:
        >next attack: combo the current attack with next attack
        >move: can move (in vertical) at this point of the attack
        >jump: can jump at this point of the attack
        */
        public void OnUpdate()
        {
            //if within next attack period, transit to a jump attack state (next level of attack and jump)
            if(Time.time< timer_exit_time_next_attack && Input.GetKeyDown(KeyCode.W))
            {
                // The impulse is applied before shooting stops and before the strong switch to
                // jump_attack.
                static_parameter.rig.AddForce(Vector2.up * parameter.jump_height, ForceMode2D.Impulse);
                current_attack_launcher.GetComponent<BasicAttack_baseClass>().stopShoot();
                
                manager.TransitionState_strong(StateType.jump_attack);
                
            }else{ //if not within next attack period

                //if the player clicks again after the next attack period started, continue the combo with the next attack
                if((Time.time > timer_exit_time_next_attack) && Input.GetMouseButtonDown(0))
                {

                    // FSM's own click check ignores clicks while in attack, so this is the path
                    // that advances the combo. Equal priority 20 lets attack re-enter.
                    manager.TransitionState(StateType.attack);
                    return;
                
                }

                //if the player continues animaiton and is at move mode, move the alice at its accustomed direction.
                if((Time.time > timer_exit_time_move))
                {
                    allow_move = true;

                    //can exit anytime when move
                    if(Input.GetKeyDown(KeyCode.W))
                    {
                        // With attackMode at 0, an attack started within attackModeResetTime
                        // computes step 1 next.
                        attackMode = 0;
                        static_parameter.rig.AddForce(Vector2.up * parameter.jump_height, ForceMode2D.Impulse);
                        manager.TransitionState_strong(StateType.jump_1);
                        return;
                    }
                    else if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
                    {
                        manager.TransitionState_strong(StateType.intermediate);
                        return;
                    }
                }
                
                //when player is too slow to perform a combo, it will reset to the first palce
                if((Time.time > timer_exit_time_normal_exit)){
                        // Once the normal exit time has passed, the attack always ends, even with
                        // no input.
                        manager.TransitionState_strong(StateType.intermediate);
                        return;
                    
                }
                //vertical input used for launching with smooth movement
                if(!parameter.ground && static_parameter.rig.velocity.y > 0)
                {
                    if (!Input.GetKey(KeyCode.W))
                    {
                        vertical_input = -1;
                    }
                    else
                    {
                        vertical_input = 0;
                    }
                }
                else
                {
                    // -2 applies on the ground and while falling. The fall force below only acts
                    // when vertical velocity is below 0.
                    vertical_input = -2;
                }

                manager.avoid_friction_when_hit_ground();

            }
        }
        public void OnFixedUpdate()
        {
            Rigidbody2D alice = static_parameter.rig;

            //allow_move lock

            bool onGround = parameter.ground;
            if(allow_move){

                    // If both A and D are held, D wins.
                    float velocity = 0;

                    if (Input.GetKey(KeyCode.A))
                    {
                        velocity = -1;
                    }
                    if (Input.GetKey(KeyCode.D))
                    {
                        velocity = 1;
                    }

                    alice.AddForce(new Vector2(velocity*20, 0));
                    // A force of 20 per fixed step, then the horizontal speed is clamped to plus
                    // or minus attack_move_speed.
                    if(alice.velocity.x > parameter.attack_move_speed){
                        Vector3 temp = alice.velocity;
                        temp.x = parameter.attack_move_speed;
                        alice.velocity = temp;
                    }
                    
                    if(alice.velocity.x < -1*parameter.attack_move_speed){
                        Vector3 temp = alice.velocity;
                        temp.x = -1 * parameter.attack_move_speed;
                        alice.velocity = temp;
                    }
        
                
            }

            //vertical ops
            if(vertical_input == -1 && static_parameter.rig.velocity.y > 0)
            {
                static_parameter.rig.AddForce(Vector2.down * parameter.jump_add_g);
            }
            if (vertical_input == -2 && static_parameter.rig.velocity.y < 0)
            {
                //downward< add <upwward
                static_parameter.rig.AddForce(Vector2.down * parameter.fall_add_g);
            }            
        }
        public void OnExit()
        {
            manager.rig.gravityScale = parameter.initial_gravity;
        }

        public void check_attackMode()
        {
            // A gap longer than attackModeResetTime restarts at step 0. Otherwise the step
            // advances modulo attack_num, for example 0, 1, 2, 0 when attack_num is 3. attack_num
            // must be positive or the modulo throws.
            if(Time.time > parameter.last_attack_time + parameter.attackModeResetTime)
            {
                attackMode = 0;
            }
            else
            {
                attackMode = (attackMode + 1)%attack_num;
            }
            // This timestamp also drives FSM's min_attack_interval cooldown.
            parameter.last_attack_time = Time.time;
        }
    }
}
