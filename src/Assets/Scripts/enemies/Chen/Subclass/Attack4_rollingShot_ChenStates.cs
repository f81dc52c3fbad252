/*
 * A mountable state that moves the enemy along a Route curve for rolling_time seconds, offset from
 * its position at entry. While rolling it fires delayed cards from card_pool every shoot_interval
 * seconds, either at the player or along shoot_dir_indicator. When time runs out it snaps to the
 * curve's end and requests next_state. The Route is found under the same indicator root that the
 * charging state uses.
 */
using UnityEngine;

namespace Chen
{
    public class Attack4_rollingShot_ChenStates : MonoBehaviour, Chen_states, MountableEnemyStates
    {
        public Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;
        public string next_state;
        public int priority;

        private float timer;
        Route curve_helper;
        public float rolling_time;
        Vector3 starting_position;

        public bullet_pool_base card_pool;
        public scale_affected_vector shoot_dir_indicator;
        public float shoot_interval;
        private float next_shoot_time;
        public bool shoot_at_player;

        public void initialize(EnemyAI enemyAI)
        {

        }

        // Start is called before the first frame update
        void Start()
        {
            parameter = manager.parameter;
            static_parameter = manager.static_parameter;

            Transform temp_holder = static_parameter.charge_attack_indicator_root;
            curve_helper = temp_holder.GetChild(0).GetChild(1).GetComponent<Route>();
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
           
            starting_position = manager.transform.position;
            manager.playAnimation("Chen_rollingShoot");
        }
        public void OnUpdate()
        {
            if (timer <= rolling_time)
            {
                // Position is set directly rather than through velocity, with the curve parameter
                // timer / rolling_time running from 0 to 1.
                manager.setPosition(starting_position + curve_helper.get_route(timer / rolling_time));
                checkAndShoot();
                timer += Time.deltaTime;
            }
            else
            {

                // Snaps to the curve's end because the last frame may stop short. This repeats
                // every frame until the transition is accepted.
                manager.setPosition(starting_position + curve_helper.get_route(1f));
                manager.TransitionState(next_state);
            }
        }

        public void OnFixedUpdate()
        {


        }

        public void OnExit()
        {
           
        }

      

        void checkAndShoot()
        {
            // next_shoot_time is not reset on entry, so a roll fires on its first frame unless an
            // earlier roll pushed the time later.
            if (Time.time>next_shoot_time)
            {
                next_shoot_time = Time.time + shoot_interval;
                GameObject temp_card = card_pool.pop_inactive();
                temp_card.SetActive(true);
                Vector2 temp_direction;
                if (shoot_at_player)
                {
                    Vector3 temp_direction_pre  = world_reference.get_player_pos() - manager.transform.position ;
                    temp_direction = new Vector2(temp_direction_pre.x , temp_direction_pre.y);
                }
                else
                {
                    temp_direction = shoot_dir_indicator.get();
                }
                
                // The speed of 0 does not matter, because delayed_card uses its own delayed and
                // boost speeds and normalizes the direction. The shot starts from this component's
                // transform, not from manager's.
                temp_card.GetComponent<delayed_card>().shoot(transform.position, temp_direction, 0);
            }
          }

        }


    }
