/*
 * Controls the room's wind and the knock-back it causes. The wind level is kept in 0..2, and only
 * level 1 pushes rigidbodies, each physics step, in a box the size of the room collider.
 * blowPlayer launches the player into a blown state, and blowAllMinion_FromPoint pushes minions
 * away from a point. Start caches the player FSM, the room bounds and the player's default walk
 * speed, and gives the special blown-up state its references.
 */
using UnityEngine;

public class wind_field : MonoBehaviour
{
    public int wind_level;
    public float wind_speed;
    public LayerMask effected_layer_wind_level1;
    public LayerMask effected_layer_wind_level2;
    public alice.FSM alice_script;
    Vector2 room_size;
    Vector3 room_center;
    float player_default_speed;
    Vector2 cur_wind;
    public Animator animator;
    public float wind_strength_player;
    public float wind_strength_minion;
    public Aya.blown_up_Alice special_state_for_alice;
    public Aya_AI aya_ai;
    public GameObject umbrella_minion;
    // Start is called before the first frame update
    void Start()
    {
        alice_script = alice_reference.instance.GetComponent<alice.FSM>();
        // BoxCollider2D.size is local and the center is the transform position, so the box used
        // later ignores the collider's offset and the transform's scale.
        room_size = GetComponent<BoxCollider2D>().size;
        room_center = transform.position;
        wind_level = 0;
        wind_speed = 0;
        cur_wind = Vector2.zero;
        player_default_speed = alice_script.parameter.walk_speed;

        special_state_for_alice.blown_up_Alice_assign(alice_reference.instance.GetComponent<alice.FSM>(),aya_ai,umbrella_minion);
    }

    void Awake()
    {
        wind_level = 0;
        wind_speed = 0;
    }
    void FixedUpdate()
    {
        if (wind_level == 1)
        {
            level1_wind_effect(cur_wind);
        }
    }

    /// <summary>
    /// Out-of-range levels fall back to 0, so set_wind_level(3) disables wind. The player lookup
    /// covers calls made before Start has run.
    /// </summary>
    public void set_wind_level(int level)
    {

        if (level < 0 || level > 2)
        {
            wind_level = 0;
        }
        else
        {
            wind_level = level;
        }
        if (alice_script == null)
        {

            alice_script = alice_reference.instance.GetComponent<alice.FSM>();
        }

    }

    /// <summary>
    /// A zero-distance BoxCastAll returns every collider on the mask inside the box. Each hit
    /// object needs a Rigidbody2D, which gets the wind as a continuous force.
    /// </summary>
    public void level1_wind_effect(Vector2 wind)
    {
        RaycastHit2D[] tempt = Physics2D.BoxCastAll(room_center, room_size, 0, Vector2.zero, 0f,effected_layer_wind_level1);
        if (tempt.Length != 0)
        {
            foreach (RaycastHit2D i in tempt)
            {
                i.transform.GetComponent<Rigidbody2D>().AddForce(wind);
            }
        }
    }

    /// <summary>
    /// Walking against the wind lowers walk speed by the wind's x size, and walking with it raises
    /// it. Example: default 5 facing left with wind x &gt; 0 gives 5 - 2 = 3.
    /// </summary>
    void change_player_speed(Vector2 wind)
    {
        Vector2 wind_force = get_player_wind_strength(wind);
        if (alice_script.parameter.face_right != wind.x > 0)
        {
            alice_script.parameter.walk_speed = player_default_speed - Mathf.Abs(wind_force.x);
        }
        else
        {
            alice_script.parameter.walk_speed = player_default_speed + Mathf.Abs(wind_force.x);
        }

    }

    /// <summary>
    /// Only the signs matter: x is +2 for wind x &gt; 0 and -2 otherwise, including 0, and y is 3
    /// for upward wind and 0 otherwise.
    /// </summary>
    public Vector2 get_player_wind_strength(Vector2 wind)
    {
        float x = wind.x > 0 ? 2f : -2f;
        float y = wind.y > 0 ? 3f : 0f;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Does nothing while the player is in the switching state. A grounded player is lifted 0.3
    /// units first, so the launch starts off the ground.
    /// </summary>
    public void blowPlayer(GameObject Player, Vector2 dir, float blow_strength, bool strong)
    {
        if (!Player.GetComponent<alice.FSM>().check_in_state(alice.StateType.switching))
        {
            if (Player.GetComponent<alice.FSM>().parameter.ground)
            {
                Player.transform.position += new Vector3(0f, 0.3f, 0f);
            }
            // Strong blows enter the special state and replace the velocity. Weak blows use the
            // built-in blown_up state and add to the existing velocity.
            if (strong)
            {
                Player.GetComponent<alice.FSM>().TransitionState_external(special_state_for_alice,"blown_up_aya");
                Player.GetComponent<Rigidbody2D>().velocity = dir.normalized * blow_strength;
            }
            else
            {
                Player.GetComponent<alice.FSM>().TransitionState(alice.StateType.blown_up);
                Player.GetComponent<Rigidbody2D>().velocity += dir.normalized * blow_strength;
            }
        }
    }
    
    /// <summary>
    /// Child 3 of the world reference holds one child per minion type, each holding minions. Each
    /// active, available minion gets velocity added in proportion to its offset from wind_start:
    /// offset (2, 0) with wind_strength_minion 1.5 adds (3, 0), so farther minions move faster.
    /// </summary>
    public void blowAllMinion_FromPoint(Vector2 dir, Transform wind_start){
        Transform minions = world_reference.instance.transform.GetChild(3);
        Vector2 start_pos = wind_start.position;
        foreach (Transform single_type_minion_chunk in minions){
            foreach(Transform minion in single_type_minion_chunk){
                if(minion.gameObject.activeSelf && minion.GetComponent<static_minion_base>().available_for_use)
                {
                    Vector2 cur_pos = minion.transform.position;
                    minion.gameObject.GetComponent<Rigidbody2D>().velocity +=(cur_pos-start_pos)*wind_strength_minion;
                }
            }
        }
    }
}
