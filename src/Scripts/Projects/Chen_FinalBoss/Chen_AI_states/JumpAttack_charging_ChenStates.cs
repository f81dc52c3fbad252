/*
 * Charging phase of a jump attack, timed by timer from OnEnter. During the aim phase (0 to
 * charge_attack_aim_time) Chen faces the player. A target marker trails a predicted player
 * position at a limited speed, and a curve, a sign and a rising mask show the route. In the blink
 * phase (the next charge_attack_blink_time seconds) the indicators alternate between red and
 * yellow. After that Chen faces the final target and switches to "charge_attack_part2". Player
 * bullets are ignored and the weak spot is shown for the whole state, both undone in OnExit.
 */
using System;
using UnityEngine;
using Chen;

public class JumpAttack_charging_ChenStates : MonoBehaviour, Chen_states, enemy_states, MountableEnemyStates
{

    public Chen_AI manager;
    Chen_Parameter parameter;
    Chen_static_Parameter static_parameter;
    /// <summary>
    /// Seconds since OnEnter; only the aim and blink phases advance it.
    /// </summary>
    float timer;

    public string next_state;

    public int priority = 45;

    show_actual_curve curve_indicator;
    Transform sign_indicator;
    GameObject mask;
    GameObject edge_indicator;
    Vector3 curve_pos1;
    Vector3 curve_pos2;
    Vector3 curve_pos3;
    Vector3 curve_pos4;
    /// <summary>
    /// Marker position: x trails the prediction, while y stays at Chen's position from OnEnter.
    /// </summary>
    Vector3 target_pos;

    bool indicator_is_red;
    /// <summary>
    /// Time.time of the last color toggle, used to pace blinking.
    /// </summary>
    public float last_blick_time;

    public void initialize(EnemyAI enemyAI){
        
    }

    public string getName() {
        return name;
    }

    public int GetPriority() {
        return priority;
    }

    void Start()
    {
        parameter = manager.parameter;
        static_parameter = manager.static_parameter;
        // The indicator root's child 0 holds the curve renderer and child 1 the sign.
        Transform indicators = static_parameter.charge_attack_indicator_root;
        curve_indicator = indicators.GetChild(0).gameObject.GetComponent<show_actual_curve>();
        sign_indicator = indicators.GetChild(1);
        mask = static_parameter.indicator_mask.gameObject;
        edge_indicator = static_parameter.edge_indicator.gameObject;
    }

    public void OnEnter()
    {
        timer = 0;
        // The marker starts on Chen, so the first curve has zero horizontal span.
        target_pos = manager.transform.position;
        assignVectors(manager.transform.position, target_pos);

        curve_indicator.acitvateLineRenderer();
        curve_indicator.setRouteRelative(curve_pos1, curve_pos2, curve_pos3, curve_pos4);
        curve_indicator.showRoute();

        sign_indicator.gameObject.SetActive(true);
        sign_indicator.position = target_pos;

        mask.SetActive(true);
        edge_indicator.SetActive(true);

        // The mask starts at its lowest height and reaches its highest as the aim phase ends.
        set_mask_height_by_portion(0);
        
        manager.rig.velocity = Vector2.zero;

        manager.playAnimation("Chen_charge_attack_prepare");

        indicator_is_red = true;
        setIndicatorsColor(true);
        last_blick_time = Time.time;

        parameter.ignore_player_bullet = true;
        
        manager.FlipTo(world_reference.get_player_pos());
        static_parameter.weak_spot.SetActive(true);
    }

    public void OnUpdate() {
        // Example: aim 1.0 and blink 0.5 give aiming for timer 0–1.0, blinking above 1.0 up to
        // 1.5, and the transition after 1.5.
        if (timer <= parameter.charge_attack_aim_time) {
            Vector3 new_target_pos = get_target_pos();

            manager.FlipTo(world_reference.get_player_pos());

            float delta_x = new_target_pos.x - target_pos.x;
            float max_move_dis = Time.deltaTime * parameter.indicator_move_speed;
            // Moves one speed-limited step toward the prediction. Example: speed 5 at deltaTime
            // 0.02 gives a step of 0.1; a gap of 0.3 moves 0.1, while a gap of 0.05 leaves the
            // marker where it is for that frame.
            if (!(max_move_dis > Mathf.Abs(delta_x))) {
                target_pos.x += max_move_dis * Mathf.Sign(delta_x);
            }

            assignVectors(manager.transform.position, target_pos);
            curve_indicator.setRouteRelative(curve_pos1, curve_pos2, curve_pos3, curve_pos4);
            curve_indicator.showRoute();

            sign_indicator.position = target_pos;
            // Mask height follows the aim progress from 0 to 1.
            set_mask_height_by_portion(timer / parameter.charge_attack_aim_time);

            timer += Time.deltaTime;
            return;
        }
        if(parameter.charge_attack_aim_time < timer && timer <= parameter.charge_attack_aim_time + parameter.charge_attack_blink_time) {
            // Toggles the color at most once per blink_interval.
            if (Time.time > last_blick_time + parameter.blink_interval) {
                setIndicatorsColor(!indicator_is_red);
                last_blick_time = Time.time;
            }
            timer += Time.deltaTime;
            return;
        }
        if(timer > parameter.charge_attack_aim_time + parameter.charge_attack_blink_time) {
            // Faces the last marker position, not the live player, before the attack part starts.
            manager.FlipTo(target_pos);
            manager.TransitionState("charge_attack_part2");
            return;
        }
    }

    public void OnFixedUpdate() {

    }

    public void OnExit() {
        curve_indicator.deacitvateLineRenderer();
        sign_indicator.gameObject.SetActive(false);
        mask.SetActive(false);
        edge_indicator.SetActive(false);

        // Restores the flags set in OnEnter so later states react to bullets again and hide the
        // weak spot.
        parameter.ignore_player_bullet = false;

        static_parameter.weak_spot.SetActive(false);
    }

    /// <summary>
    /// Builds four curve points relative to Chen: the origin, a near point at por_close of the span
    /// and height_close, a far point por_far short of the end at height_far, and the end at ground
    /// height. Example: span 4 with both portions 0.25 gives x values 0, 1, 3, 4.
    /// </summary>
    public void assignVectors(Vector3 Chen_pos, Vector3 target_pos) {
        float delta_x = target_pos.x - Chen_pos.x;
        curve_pos1 = Vector3.zero;
        curve_pos2.x = delta_x * parameter.line_indicator_por_close;
        curve_pos2.y = parameter.line_indicator_height_close;
        Vector3 delta_dis= target_pos - Chen_pos;
        curve_pos3.x = delta_dis.x - delta_x * parameter.line_indicator_por_far;
        curve_pos3.y = parameter.line_indicator_height_far;
        curve_pos4 = delta_dis;
        curve_pos4.y = curve_pos1.y;
    }

    /// <summary>
    /// Extrapolates from horizontal velocity only. Example: player at x 2 moving at 3 with a time
    /// of 0.4 gives x 3.2.
    /// </summary>
    Vector3 predict_alice_pos(float accuracy, float our_estimated_attack_time) {
        GameObject alice = alice_reference.instance;
        Vector3 player_pos = world_reference.get_player_pos();
        Vector3 player_vel = new Vector3(alice.GetComponent<Rigidbody2D>().velocity.x , 0f, 0f);
        return player_pos + player_vel * our_estimated_attack_time;
    }

    public Vector3 predict_alice_pos(float accuracy) {
        // Estimated time is the horizontal gap divided by the dash speed; for example, a gap of 6
        // at speed 12 gives 0.5 s.
        float our_estimated_attack_time = Mathf.Abs(world_reference.get_player_pos().x - manager.transform.position.x) /  parameter.charge_attack_dash_speed;
        return predict_alice_pos(accuracy, our_estimated_attack_time);
    }

    public Vector3 get_target_pos() {
        // Uses a fixed 0.4 s lead instead of the dash-speed estimate.
        Vector3 target_pos = predict_alice_pos(parameter.charge_attack_predict_accuracy, 0.4f);
        float x = target_pos.x;

        // clamp target pos
        float left_bound = 0f;
        float right_bound = 0f;
        // Clamps to the side Chen faces: between the arena mark and 0.2 from Chen's center.
        // Example: facing right, center 0, marks[1] at 8: prediction 10 becomes 8 and -1 becomes
        // 0.2.
        if (parameter.face_left) {
            left_bound = static_parameter.marks[0].position.x;
            right_bound = manager.get_center().x - 0.2f;
        }
        else {
            left_bound = manager.get_center().x + .2f;
            right_bound = static_parameter.marks[1].position.x;
        }
        x = Math.Max(left_bound, x);
        x = Math.Min(right_bound, x);

        target_pos.x = x;

        return target_pos;
    }
    public void set_mask_height_by_portion(float por) {
        float delta_height = parameter.mask_highest_height - parameter.mask_lowest_height;
        Vector3 pos = mask.transform.localPosition;
        // Example: lowest 0 and highest 2 with por 0.5 put the mask at y 1.
        pos.y = parameter.mask_lowest_height + delta_height * por;
        mask.transform.localPosition = pos;
    }
    /// <summary>
    /// Sets the same color on the edge sprite, the sign's grandchild sprite and the curve, and
    /// records it so blinking can flip it.
    /// </summary>
    public void setIndicatorsColor(bool set_to_red) {
        Color new_color;
        if (set_to_red) {
            new_color = static_parameter.indicator_color_red;
            indicator_is_red = true;
        }
        else {
            new_color = static_parameter.indicator_color_yellow;
            indicator_is_red = false;
        }
        edge_indicator.GetComponent<SpriteRenderer>().color = new_color;
        sign_indicator.GetChild(0).GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new_color;
        curve_indicator.setColor(new_color);
    }
}
