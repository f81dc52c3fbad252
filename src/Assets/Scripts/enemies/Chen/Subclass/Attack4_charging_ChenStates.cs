/*
 * A mountable state that prepares a charge attack. On entry it faces the mark farther from the
 * enemy, draws the predicted route to it, shows the mask and edge indicator, stops movement and
 * plays the prepare animation. OnUpdate raises the mask over charge_attack_aim_time, then blinks
 * the indicators between red and yellow for charge_attack_blink_time, then requests next_state.
 * While the state is active, player bullets on the body are ignored and the weak spot is enabled;
 * OnExit hides the indicators and reverts both. Start caches the parameter objects and indicator
 * references from manager, so it must have run before OnEnter.
 */
using UnityEngine;


namespace Chen
{
    public class Attack4_charging_ChenStates : MonoBehaviour, Chen_states, MountableEnemyStates
    {
        public Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;
        public string next_state;
        public int priority;

        private float timer;
        public float charge_attack_aim_time;
        public float charge_attack_blink_time;

        private show_actual_curve curve_indicator;
        public scale_affected_vector set_off_vec;
        public scale_affected_vector landing_vec;

       
        GameObject mask;

        GameObject edge_indicator;

        bool indicator_is_red;
        float last_blick_time;

        public void initialize(EnemyAI enemyAI)
        {

        }

        // Start is called before the first frame update
        void Start()
        {
            parameter = manager.parameter;
            static_parameter = manager.static_parameter;

            Transform temp_holder = static_parameter.charge_attack_indicator_root;
            curve_indicator = temp_holder.GetChild(0).gameObject.GetComponent<show_actual_curve>();
            mask = static_parameter.indicator_mask.gameObject;
            edge_indicator = static_parameter.edge_indicator.gameObject;
        }

        public string getName()
        {
            return this.gameObject.name;
        }
        public int GetPriority()
        {
            return priority;
        }

        public void OnEnter()
        {
            timer = 0;
            Vector3 target_pos = getTagrgetPos();
            manager.FlipTo(target_pos);
            assignVectors_to_curveIndicator(target_pos);

            curve_indicator.acitvateLineRenderer();
            curve_indicator.showRoute();

            mask.SetActive(true);
            edge_indicator.SetActive(true);
            
            set_mask_height_by_portion(0.0f);
            manager.rig.velocity = Vector2.zero;

            manager.playAnimation("Chen_charge_attack_prepare");


            indicator_is_red = true;
            setIndicatorsColor(true);
            // Makes was_hit return early for body hits while the weak spot object is enabled.
            // OnExit reverts both.
            parameter.ignore_player_bullet = true;
            static_parameter.weak_spot.SetActive(true);
        }
        public void OnUpdate()
        {
            // Example with aim 1.0 s and blink 0.5 s: at a timer of 0.5 the mask is at half
            // height; from 1.0 to 1.5 the indicators blink; after that the timer stops advancing
            // and next_state is requested every frame until accepted.
            if (timer <= charge_attack_aim_time)
            {
                set_mask_height_by_portion(timer/charge_attack_aim_time);
                timer += Time.deltaTime;
            }
            else if (timer <= charge_attack_aim_time + charge_attack_blink_time)
            {
                // last_blick_time is not reset on entry, so the first blink can come on the first
                // blink-phase frame.
                if (Time.time > last_blick_time+parameter.blink_interval)
                {
                    setIndicatorsColor(!indicator_is_red);
                    last_blick_time = Time.time;
                }
                timer += Time.deltaTime;
            }
            else 
            {
                if (timer > charge_attack_aim_time + charge_attack_blink_time)
                {
                    manager.TransitionState(next_state);
                }
            }
        }

        public void OnFixedUpdate()
        {


        }

        public void OnExit()
        {
            curve_indicator.deacitvateLineRenderer();
            mask.SetActive(false);
            edge_indicator.SetActive(false);
            parameter.ignore_player_bullet = false;
            static_parameter.weak_spot.SetActive(false);
        }

        public Vector3 getTagrgetPos()
        {
            Vector3 self_pos = this.manager.transform.position;
            Vector3 pos1 = static_parameter.marks[0].position;
            Vector3 pos2 = static_parameter.marks[1].position;
            Vector3 target_pos;
            // Chooses the mark farther from the enemy; a tie chooses marks[1].
            if (manager.compute_dis_2D(self_pos, pos1) > manager.compute_dis_2D(self_pos, pos2))
            {
                target_pos = pos1;
            }
            else
            {
                target_pos = pos2;
            }
            return target_pos;
        }

        public void assignVectors_to_curveIndicator(Vector3 target_pos)
        {
            Vector3 self_pos = this.manager.transform.position;
            // The route points are relative to the enemy, in order: the origin, the set-off
            // offset, the landing offset added to the target, and the target.
            curve_indicator.setRouteRelative( Vector3.zero, set_off_vec.get(), target_pos - self_pos + landing_vec.get(), target_pos - self_pos);
        }

        public void set_mask_height_by_portion(float por)
        {
            // A portion of 0 puts the mask at mask_lowest_height and 1 at mask_highest_height,
            // with a linear blend between.
            float height_diff = parameter.mask_highest_height - parameter.mask_lowest_height;
            Vector3 pos = mask.transform.localPosition;
            pos.y = parameter.mask_lowest_height + height_diff * por;
            mask.transform.localPosition = pos;
        }


        public void setIndicatorsColor(bool set_to_red)
        {
            Color target;
            if (set_to_red)
            {
                target = static_parameter.indicator_color_red;
                indicator_is_red = true;
            }
            else
            {
                target= static_parameter.indicator_color_yellow;
                indicator_is_red = false;
            }
            edge_indicator.GetComponent<SpriteRenderer>().color = target;
            curve_indicator.setColor(target);
        }
    }


}
