using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace alice{
    /*
    This sctipt defines how alice behave in different situations
    The script FSM is the top layer of the whole behaviour system. 
    By detecting inputs and situation, it switch between different alice states
    Note that all states are on this layer only
    There are another layer of minion follow, which is about how the minion automatically interact with ennemy. That layer will be described in other scripts  
    */
    
    public class FSM : MonoBehaviour
    {
        //pass some condition variable to other classes
        public alice_states currentState;
        public StateType currentState_name;
        public Parameter parameter;
        public Static_Parameter static_parameter;

        public Rigidbody2D rig;
        public SpriteRenderer Sp;

        //observer pattern to implement listener for flip event
        public delegate void flipPub(bool to_left);
        public event flipPub flipPublisher;



        /// <summary>
        /// One instance per StateType is built in Start and reused, so fields a state keeps
        /// (timers, attackMode) carry over between entries.
        /// </summary>
        Dictionary<StateType, alice_states> states = new Dictionary<StateType, alice_states>();
        // Start is called before the first frame update


        /*
            the states of alice, registered in Start:
            idle_and_walk, jump_1, attack, intermediate, switching, fly_after_switch,
            hit, hiding, death, skill_cast, squad, switch_attack, blown_up,
            triangle_attack_state, pause, jump_attack, healing
            extra: slot for states handed in by external classes
        */

        void Start()
        {
            //add alice's states
            states.Add(StateType.idle_and_walk, new idle_and_walk(this));
            states.Add(StateType.jump_1, new jump_1(this));
            states.Add(StateType.attack, new attack(this));
            states.Add(StateType.intermediate, new intermediate(this));
            states.Add(StateType.switching, new switching(this));
            states.Add(StateType.fly_after_switch, new fly_after_switch(this));
            states.Add(StateType.hit, new hit(this)); 
            states.Add(StateType.hiding, new hiding(this)); 
            states.Add(StateType.death, new death(this)); 
            states.Add(StateType.skill_cast, new skill_cast(this)); 
            states.Add(StateType.squad, new squad(this));
            states.Add(StateType.switch_attack, new switch_attack(this));
            states.Add(StateType.blown_up, new blown_up(this));
            states.Add(StateType.triangle_attack_state, new triangle_attack_state(this));
            states.Add(StateType.pause, new pause(this));
            states.Add(StateType.jump_attack, new jump_attack(this));
            states.Add(StateType.healing, new healing(this));
            // The extra slot only holds a placeholder. TransitionState_external sets currentState
            // directly, so TransitionState(StateType.extra) would enter this idle_and_walk and not
            // the external state.
            states.Add(StateType.extra, new idle_and_walk(this));
            
            //marker reticule default: turn it off
            static_parameter.mark_adder.SetActive(false);

            //initial parameteres
            rig = GetComponent<Rigidbody2D>();
            Sp = GetComponent<SpriteRenderer>();

            static_parameter.rig = GetComponent<Rigidbody2D>();
            parameter.face_right = true;

            // This mask has only the enemy_bullet layer's bit set. CalledOnTriggerStay2D ANDs it
            // with 1 << the collider's layer.
            static_parameter.enemy_bullet_layer = 1 << LayerMask.NameToLayer("enemy_bullet");

            parameter.invincible = false;
            parameter.last_attack_time = 0; 
            // Saved before any state changes gravity. attack.OnExit restores this value.
            parameter.initial_gravity = rig.gravityScale;

            //find initial state and enter it
            currentState_name = StateType.idle_and_walk;
            currentState = states[StateType.idle_and_walk];
            
            // OnEnter is called directly rather than through TransitionState, because currentState
            // is null until the line above and TransitionState reads its priority first.
            currentState.OnEnter();


        }
        // Update is called once per frame
        void Update()
        {
            // Transitions are checked before OnUpdate, so this frame's update goes to the state
            // chosen from this frame's input.
            check_for_transistion();
            currentState.OnUpdate();

            ignore_platform();
        }

        /*
        check if alice's facing dir need to be switched
        precondition for flipping:
        must be moving
        not being hit, attacking or using the triangle attack
        move direction is different from the face direction
        */
        void check_face_dir()
        {
            // This runs from FixedUpdate. Facing only changes while moving horizontally, and only
            // when exactly one of A or D is held.
            if((Mathf.Abs(rig.velocity.x) > 0)
                && (currentState_name != StateType.hit)
                && (currentState_name != StateType.attack)
                && (currentState_name != StateType.triangle_attack_state)){
                if(parameter.face_right){
                    if(Input.GetKey(KeyCode.A)
                        &&!Input.GetKey(KeyCode.D)){
                        Flip(false);
                        parameter.face_right = false;
                    }
                }
                else
                {
                    if(Input.GetKey(KeyCode.D)
                        && !Input.GetKey(KeyCode.A))
                    {
                        Flip(true);
                        parameter.face_right = true;
                    }
                }
            }
        }

        void FixedUpdate()
        {
            check_face_dir();
            currentState.OnFixedUpdate();
        }

        /*
        check if the alice is using attack:
            {if on ground:
                check if input mouse 0 (left mouse click)
                    and not on cool down:
                        transit to attack state}
            else: if input mouse 0 but not on ground:
                    transit to jump attack state (i.e. attack when jumping)

        check if the alice is using skill:
            check if input mouse 1 (right mouse click)
            and not on cool down and current state is not skill:
                record the skill cast time

        check if alice is on ground:
            if on ground and S is held: transit to squad state
            if on ground otherwise: transit to idle and walk state
            if we are not on ground: transit to jump state

        any transition ends the check for this frame.

        Now about the invincible frame:
        if alice was invincible: check flashing
        if the internal timer exceed the end time
            let alice no more be invincible
            reset transparency
        */

        public void check_for_transistion(){
            if(Input.GetMouseButtonDown(0) 
                && currentState_name != StateType.attack 
                && currentState_name != StateType.jump_attack
                && !EventSystem.current.IsPointerOverGameObject()){
                if(parameter.ground){
                    if(Time.time >= (parameter.last_attack_time + parameter.min_attack_interval)){
                        TransitionState(StateType.attack);
                    }
                }else{
                    TransitionState(StateType.jump_attack);
                }
                // This returns even when the cooldown blocked the attack. The ground check, facing
                // sync and invincibility timer below are then skipped for this frame, so
                // invincibility can end a frame late.
                return;
            }
            else if(Input.GetMouseButtonDown(1) 
                && currentState_name != StateType.skill_cast
                && (!EventSystem.current.IsPointerOverGameObject()) 
                && (Time.time >= (parameter.last_skill_cast_time + parameter.min_skill_cast_interval))){
                // This branch only stamps the cast time and returns. Nothing in this method enters
                // skill_cast.
                parameter.last_skill_cast_time = Time.time;
                return;
            }
            
            // Cached for the states. attack and jump_attack read parameter.ground instead of
            // casting again.
            parameter.ground = ground();
            if(parameter.ground){
                if(Input.GetKey(KeyCode.S)){
                    if (currentState_name != StateType.squad){
                        TransitionState(StateType.squad);
                        return;
                    }
                }else{
                    if (currentState_name != StateType.idle_and_walk){
                        TransitionState(StateType.idle_and_walk);
                        return;
                    }
                }
            }else {
                if((!parameter.ground) && currentState_name != StateType.jump_1){
                TransitionState(StateType.jump_1);
                return;
                }
            }
            //check face dir
            if(transform.localScale.x < 0){
                parameter.face_right = false;
            }
            else{
                parameter.face_right = true;
            }

            //invincible frame mechanics
            if(parameter.invincible)
            {
                // Toggles alpha between 0.5 and 1 once per invincible_flash_interval. For example,
                // an interval of 0.1 s and an invincible_time of 1 s give about 10 toggles.
                if(Time.time > parameter.invincible_next_flash_time)
                {
                    parameter.invincible_next_flash_time = Time.time + parameter.invincible_flash_interval;
                    if(Sp.color == new Color(1, 1, 1, 0.5f))
                    {
                        Sp.color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        Sp.color = new Color(1, 1, 1, 0.5f);
                    }
                }

                if(Time.time > parameter.invincible_end_time)
                {
                    parameter.invincible = false;
                    // Forces full opacity in case the last toggle left alice half transparent.
                    Sp.color = new Color(1, 1, 1, 1);
                }
            }
        }

        //check if on ground
        public bool ground(){
            // Any hit on ground_layer_mask between the two check points counts as ground.
            return Physics2D.Linecast(static_parameter.ground_check1.position, static_parameter.ground_check2.position, static_parameter.ground_layer_mask);
        }

        /*
        stop accumulate friction when alice hit ground 
        checker:
            when alice on the state of jump:
            reset alice's vertical speed when alice is in the process of falling and hitting ground
            to avid the accumulate of friction.
        */
        public void avoid_friction_when_hit_ground()
        {
            // Only applies while falling onto ground in one of the four listed states. Other
            // states keep their vertical speed.
            if((rig.velocity.y < 0) && ground())
            {
                if(check_in_state(StateType.jump_1) || check_in_state(StateType.intermediate) 
                    || check_in_state(StateType.idle_and_walk) || check_in_state(StateType.switching))
                {
                    rig.velocity = new Vector2(rig.velocity.x, 0);
                }
            }
        }

        //state transition function
        public void TransitionState(StateType type){
            //reject the transition request if the priority is higher
            if(currentState.GetPriority() > states[type].GetPriority())
            {
                // Equal priority passes. That is what lets attack re-enter itself for the next
                // combo step, running OnExit then OnEnter on the same object.
                return;
            }

            // currentState is already non-null here, since the priority check above read it.
            if(currentState != null)
                currentState.OnExit();

            currentState = states[type];
            currentState_name = type;
            currentState.OnEnter();
        }

        //overwrite all
        public void TransitionState_strong(StateType type){
            // This skips the priority check. States use it to end themselves, and was_hit uses it
            // to leave switch_attack.
            if(currentState != null)
                currentState.OnExit();

            currentState = states[type];
            currentState_name = type;
            currentState.OnEnter();
        }

        //This is a state transition that is called by external class.
        //Example of this is the marker (cursor).
        public void TransitionState_external(alice_states new_state, string new_state_name){
            // The external state is compared by its own priority. Its name is only logged, because
            // currentState_name becomes extra, so check_in_state can only see extra while it runs.
            if(currentState.GetPriority() > new_state.GetPriority())
            {
                return;
            }

            if(currentState != null)
                currentState.OnExit();

            Debug.Log("warning: entered external state");
            Debug.Log(new_state_name);

            currentState = new_state;
            currentState_name = StateType.extra;
            currentState.OnEnter();
        }

        ////////////////////////////////////////////////////
        //parameter controlling function
        public void Flip(bool to_right)
        {
            if(to_right){
                // Only the sign of x encodes facing. The magnitude of 3 is the sprite's scale.
                transform.localScale = new Vector3(3f, 3f, 0f);
                parameter.face_right = true;
            }else{
                transform.localScale = new Vector3(-3f, 3f, 0f);
                parameter.face_right = false;
            }
            // Subscribers receive to_left, the inverse of to_right.
            flipPublisher?.Invoke(!to_right);
        }

        /// <summary>
        /// Flip, and so the event, only fires when the requested facing differs from the current
        /// one.
        /// </summary>
        public void flip_with_check(bool to_right)
        {
            if(parameter.face_right){
                if(!to_right){
                    Flip(false); 
                }
            }else{
                if(to_right){
                    Flip(true); 
                }
            }
        }

        //when other object trigger (collide with collider 2d) with alice's collider
        public void hit_by_collider_force(Collider2D col)
        {
            if(!parameter.invincible && (currentState_name != StateType.switching))
            {
                // Unlike CalledOnTriggerStay2D there is no layer test here, so the collider's
                // object must carry enemy_attack.
                one_time_damage_return bullet_info = col.gameObject.GetComponent<enemy_attack> ().get_bullet_info ();
                
                // An equal x position counts as a hit from the left.
                if(static_parameter.alice_center.position.x < col.gameObject.transform.position.x )
                {
                    parameter.hit_on_right = true;
                }
                else
                {
                    parameter.hit_on_right = false;
                }
                was_hit(bullet_info);

            }
            
        }

        //called with a collider staying in alice's trigger
        //only colliders on the enemy bullet layer cause damage
        public void CalledOnTriggerStay2D(Collider2D col)
        {
            if(!parameter.invincible && (currentState_name != StateType.switching))
            {
                // Damage applies only if the collider's layer bit is present in
                // enemy_bullet_layer.
                if((static_parameter.enemy_bullet_layer.value& (1<<col.gameObject.layer))>0)
                {
                    enemy_attack col_script = col.gameObject.GetComponent<enemy_attack> ();
                    one_time_damage_return bullet_info = col_script.get_bullet_info ();
                    // The bullet is told it hit before alice's health and state change.
                    col_script.hit_player(gameObject);
                    
                    // if the bullet is on the right side of the alice, trigger right signal
                    if(static_parameter.alice_center.position.x < col.gameObject.transform.position.x )
                    {
                        parameter.hit_on_right = true;
                    }
                    else
                    {
                        parameter.hit_on_right = false;
                    }
                    was_hit(bullet_info);
                }
            }
            
        }
        
        //alice's hit trigger
        public void was_hit(one_time_damage_return damage_info)
        {
            // health is subtracted by damage before the invincible frame mechanic
            parameter.health -= damage_info.damage;

            // ignite the invincible frame mechanic
            parameter.invincible = true;
            // invincible_next_flash_time is not reset here, so the first flash happens on the next
            // frame if the old value has already passed.
            parameter.invincible_end_time = Time.time + parameter.invincible_time;

            //play hurt sound
            common_sound_reference.instance.play_music("alice_hurt");
            
            // check alice's state and transition state
            if(parameter.health <= 0)
            {
                // Health is not clamped, so it can go below zero. Death still goes through the
                // priority check.
                TransitionState(StateType.death);
            }
            else if(currentState_name != StateType.switch_attack)      
            {
                TransitionState(StateType.hit);
            }
            else
            {
                // switch_attack (priority 39) gets the strong transition so that a hit always ends
                // the ride.
                TransitionState_strong(StateType.hit);
            }   
        }
        
        //restore health and mana to full
        public void RestoreState(){

            // make player's heaaltr full
            parameter.health = parameter.max_health;

            // restore reserve of mana points(MP) to full
            static_parameter.MP_script.add_MP(parameter.max_MP);
        }

        //stealth skill
        public void hide()
        {
            // compeletely transparent
            GetComponent<SpriteRenderer>().enabled = false;
            // The strong transition enters hiding regardless of the current state's priority.
            TransitionState_strong(StateType.hiding);
        }
        public void unhide()
        {
            GetComponent<SpriteRenderer>().enabled = true;
            TransitionState_strong(StateType.intermediate);
        }

        //allow alice to go down the one way platform
        public void ignore_platform()
        {
            // While S is held, the one-way platform check object sits on the player layer.
            // Releasing S puts it back.
            if(Input.GetKeyDown(KeyCode.S))
            {
                static_parameter.one_way_platform_check.layer = LayerMask.NameToLayer("player");
            }
            if(Input.GetKeyUp(KeyCode.S))
            {
                static_parameter.one_way_platform_check.layer = LayerMask.NameToLayer("one_way_platform_check");
            }
        }

        //Post process after alice's save was loaded
        public void Load(Parameter load_parameter){
            // A null save leaves parameter untouched. Only max_health is copied, and health is
            // refilled to it.
            if(load_parameter != null){
                parameter.max_health = load_parameter.max_health;
                parameter.health = parameter.max_health;
            }
        }

        //this is used for transition between animation. This script is called by animation.
        public void animation_event_to_imtermediate()
        {
            TransitionState_strong(StateType.intermediate);
        }
        
        //inspctor function
        public bool check_in_state(StateType type)
        {
            if(type == currentState_name)return true;
            return false;
        }


        //math
        public void MoveTowards(Vector3 target, float speed)
        {
            Vector3 _position = transform.position;
            // Z is zeroed on both points so the direction is planar. A target equal to the current
            // position gives a zero vector and so a zero velocity.
            target.z = 0;
            _position.z = 0;
            rig.velocity = (target - _position).normalized * speed;
        }
        public void MoveAt(Vector3 dir, float speed){
            dir.z = 0;
            rig.velocity = new Vector2(dir.x, dir.y).normalized * speed;
        }

        public void MoveAt(Vector2 dir, float speed){
            dir = dir.normalized;
            rig.velocity = dir * speed;
        }

        public void play_animation(string layer_and_name)
        {
            static_parameter.animator.Play(layer_and_name);
        }

        public void reload_skill_status(string new_skill_name){
            // switch_attack is unlocked once its event status reaches 1 or more.
            if(event_recorder.getEventStatus("switch_attack") >= 1){
            parameter.switch_attack_unlocked = true;
            }
            else{
                parameter.switch_attack_unlocked = false;
            }
            static_parameter.minion_cast_script.reload_skill(new_skill_name);
            
            static_parameter.skill_cast_script.reload_skill(new_skill_name);
        }

        /// <summary>
        /// switching and switch_attack each store the same crystal. switching takes its duration
        /// from it.
        /// </summary>
        public void set_pos_minion_used(GameObject pos_minion)
        {
            ((switching)states[StateType.switching]).set_pos_minion_used(pos_minion);
            ((switch_attack)states[StateType.switch_attack]).set_pos_minion_used(pos_minion);
        }


        public void heal(float heal_amount){
            // This clamps at max_health. For example, health 8, max 10 and heal 5 give 10.
            if(parameter.health + heal_amount > parameter.max_health){
                parameter.health = parameter.max_health;
            }else{
                parameter.health = parameter.health + heal_amount;
            }
        }


        //call all minions back to alice
        public void retrieveAllMinions()
        {
            static_parameter.retrieve_minion_script.retrieveAllMinion();
        }
    }
}
