/*
 * Enemy AI that registers its named states with priorities, binds its own parameter objects into
 * the base enemy_AI, and handles player hits. was_hit ignores bullets already seen, absorbs hits
 * while blocking, and otherwise counts hits in a sliding time window to choose between the hit and
 * block states before playing effects, applying knockback and deducting health. Animation events
 * call the charge, state, flip and card-shooting methods. The hit flash uses a shader float
 * toggled by a counted coroutine so overlapping flashes end together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class Elf_lv1_katana_AI : enemy_AI
{
    //parameter should be put inside
    public Elf_lv1_katana_Parameter parameter=new Elf_lv1_katana_Parameter();
    public Elf_lv1_katana_static_Parameter static_parameter=new Elf_lv1_katana_static_Parameter();
    public Collider2D col;
    
    /// <summary>
    /// Times of recent qualifying hits; pruned to the sliding window on each hit and cleared when
    /// block is entered.
    /// </summary>
    private List<float> time_hit=new List<float>();

    public int hit_times_when_blocking ;
    public int hit_times_before_break;

    /// <summary>
    /// Set by found_enemy and cleared by lost_enemy.
    /// </summary>
    public bool in_range;


    public override void assign_states()
    {
        // Each state name gets a priority here and a state object below; the two dictionaries
        // share keys, and the AI starts in idle.
        priority_list=new Dictionary<string, int>();
        priority_list.Add("idle",10);
        priority_list.Add("hit",40);
        priority_list.Add("chase",20);
        priority_list.Add("attack",30);
        priority_list.Add("card_attack",30);
        //after block
        priority_list.Add("attack_after_block",42);
        priority_list.Add("death",50);
        priority_list.Add("block",41);
        priority_list.Add("intermediate",0);
        priority_list.Add("random_move",15);
        //attack root
        priority_list.Add("attack_root",35);
        
        states.Add("idle",new Elf_lv1_katana.idle(this));
        states.Add("hit",new Elf_lv1_katana.hit(this));
        states.Add("chase",new Elf_lv1_katana.chase(this));
        states.Add("attack",new Elf_lv1_katana.attack(this));
        states.Add("card_attack",new Elf_lv1_katana.card_attack(this));
        states.Add("attack_after_block",new Elf_lv1_katana.attack_after_block(this));
        states.Add("death",new Elf_lv1_katana.death(this));
        states.Add("block",new Elf_lv1_katana.block(this));
        // intermediate is the shared pass-through state; entering it calls check_for_transistion.
        states.Add("intermediate",new intermediate(this));
        states.Add("random_move",new Elf_lv1_katana.random_move(this));
        states.Add("attack_root",new Elf_lv1_katana.attack_root(this));
        currentState=states["idle"];
    }

    public override void assgin_paramters()
    {
        col=gameObject.GetComponent<Collider2D>();
        // A single-bit layer mask, e.g. layer 9 gives 1 << 9 = 512.
        static_parameter.playerBulletLayer= 1 << LayerMask.NameToLayer("player_bullet");  //this doesn't work unless specified by the gameobject
        static_parameter.animator=GetComponent<Animator>();
        static_parameter.mat=GetComponent<SpriteRenderer>().material;
        // Counter of active hit flashes used by show_mask_1_frame; must start at zero.
        static_parameter.show_mask=0;

        // The base class and the states reach these parameters through the base-typed references.
        superclass_base_parameter=parameter ;
        superclass_base_static_parameter=static_parameter;
    }

    /// <summary>
    /// Every pass through intermediate ends in a chase request.
    /// </summary>
    public override void check_for_transistion()
    {
        TransitionState("chase");
    }



     
    /// <summary>
    /// Replaces, rather than adds to, the current velocity with charge_speed in the facing
    /// direction.
    /// </summary>
    public void anim_event_charge(){
        if (is_face_right()){
            rig.velocity = Vector2.right*parameter.charge_speed ;
        }
        else{
            rig.velocity = Vector2.left*parameter.charge_speed ;
        }

    }

     public void anim_event_stop_charge(){
        rig.velocity = Vector2.zero;
    }

    public void anim_event_to_idle(){
        TransitionState_strong("idle");
    }
    public void anim_event_to_attack_root(){
        TransitionState_strong("attack_root");
    }

    public void anim_event_flip_to_player()
    {
        FlipTo(alice_reference.instance.transform.position);
    }


    

    /// <summary>
    /// Seeing the player requests attack and marks the player in range.
    /// </summary>
    public override void found_enemy(Collider2D col)
    {
        TransitionState("attack");
        in_range=true;
    }

    public override void lost_enemy()
    {
        in_range=false;
    }

    public override void was_hit(one_time_damage_return damage_info ,Collider2D col) 
    {
        //we dont allow duplicated damage
        if(superclass_base_static_parameter.player_bullet_ls.Exists(x=>x==damage_info.bullet_name)){
            return;
        }
        //JUST ON BLOCK
        if(currentState==states["block"]||currentState==states["attack_after_block"]){
            //mix colour
            if(currentState==states["block"]){
                    transform.GetChild(4).gameObject.GetComponent<sound>().Play_music();
                ((Elf_lv1_katana.block)states["block"]).hit();
            }
            //record bullet
            superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);
            StartCoroutine(player_bullet_ls_bullet(damage_info));
            return;
        }

        //remove outdated frame
        for (int i = time_hit.Count - 1; i >= 0; i--)
        {
            if(time_hit[i]< Time.time-parameter.sliding_window_time_hit_in_hit_state){
                time_hit.RemoveAt(i);
                //at least for now it should only be smaller than 1, as we clear the count at the end
            }
        }
        //keep track of hits
        time_hit.Add(Time.time);

        //transition into hit or block state
        if(time_hit.Count >= parameter.hit_time_to_enter_hit_state){    //transition
            if(time_hit.Count<parameter.max_hit_in_hit_state){
                TransitionState("hit");
            }
            else{
                time_hit.Clear();               //need to clear the time_hit. if not,
                TransitionState("block");
                return;         //return to avoid aniamtion interuption
            }
        }
        
        //SOUND_EFFECT
        transform.GetChild(3).gameObject.GetComponent<sound>().Play_music();
        // MASK
        //continue    
        StartCoroutine(show_mask_1_frame());
        //HIT EFFECT
        attack_scene.instance.HitPause(parameter.pause_frame);

        // The back effect plays when the attacker's x scale sign agrees with the facing (positive
        // with right, non-positive with left); the front effect plays otherwise.
        if(col.gameObject.transform.localScale.x>0){
                if(is_face_right()){
                    Debug.Log(1);
                    static_parameter.animator.Play("sound_and_effect.hit_effect1_back",-1,0f);
                }
                else{
                    Debug.Log(2);
                    static_parameter.animator.Play("sound_and_effect.hit_effect1_front",-1,0f);
                }
        }
        else{
            if(is_face_right()){
                    Debug.Log(3);
                    static_parameter.animator.Play("sound_and_effect.hit_effect1_front",-1,0f);
                }
                else{
                    Debug.Log(4);
                    static_parameter.animator.Play("sound_and_effect.hit_effect1_back",-1,0f);
                }
            
        }
        //hit state velocity

        //DEDUCT HEALTH
        parameter.health-=damage_info.damage;

        //bullet
        superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);
        
        // Knockback applies only if the AI is in the hit state at this point, pushing along the
        // attacker's x scale sign by hit_speed.
        if(currentState==states["hit"]){
            Debug.Log(col.transform.localScale.x);
            if(col.transform.localScale.x>0) 
            {rig.velocity+=Vector2.right * parameter.hit_speed;}
            else{rig.velocity+=Vector2.left * parameter.hit_speed;}

        }

        //check WasDeath
        if(parameter.health <= 0){
            TransitionState("death");
        }
        else{
            StartCoroutine(player_bullet_ls_bullet(damage_info));
        }

        
    }

    //////////////////////////////////

    IEnumerator show_mask_1_frame(){
            // Two hits 0.05 s apart raise the counter to 2; the flash turns on at 1 and off only
            // when the second coroutine brings it back to 0.
            yield return new WaitForSeconds(parameter.mask_start_time);
            
            static_parameter.show_mask++;
            if(static_parameter.show_mask==1){
                show_mask();
            }// for overlapping effect
            
            yield return new WaitForSeconds(parameter.mask_end_time-parameter.mask_start_time);
            
            static_parameter.show_mask--;
            if(static_parameter.show_mask==0){
                hide_mask();
            }
            //normally show_mask is not needed as the mask will continue until..
    }

    void show_mask(){
        // The shader float reads 0 while the flash shows and 1 while hidden.
        static_parameter.mat.SetFloat("_float_as_bool",0);
    }

    void hide_mask(){
        static_parameter.mat.SetFloat("_float_as_bool",1);
        
    }
    void play_sound(string name){
        static_parameter.sound_player.play_music(name);     
        //clips now are frame dependent(there is an event linked to it)
    }



    //////anim event for summoning card
    public void shoot_card_at_player(){
                // Takes an inactive card from the pool and shoots it from this position toward the
                // player's first child; normalizing the direction keeps the speed at card_speed
                // whatever the distance.
                var card= static_parameter.card_pool.GetComponent<bullet_pool_base>().pop_inactive();
                card.SetActive(true);
                var dir=(alice_reference.instance.transform.GetChild(0).position-transform.position).normalized;
                card.GetComponent<bullet_card>().shoot(transform.position,dir,parameter.card_speed);

    }




}
