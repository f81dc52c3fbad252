/*
 * Child egg projectile that follows a coroutine-driven flight path. Its root object is deactivated
 * when it hits the player, touches a player bullet, or hits a wall or ground once its protection
 * window has passed. The window restarts each time the object is enabled.
 */
using UnityEngine;
using System.Linq;

public class EggChild_Chen : MonoBehaviour, enemy_attack
{
    public coroutine_root flying_trajactory;
    public GameObject root;
    public float damage;
    public float damage_cooldown;

    [SerializeField]
    string[] blockable_tags = {"wall","ground"};
    public float protection_interval = 0.3f;
    /// <summary>
    /// Absolute Time.time before which obstacle hits are ignored; EggMother_Chen also sets it
    /// directly.
    /// </summary>
    public float protection_exit_time;

    public void start_shooting() {
        flying_trajactory.start_coroutine();
    }

    public void hit_player(GameObject player) {
        root.SetActive(false);
    }

    public one_time_damage_return get_bullet_info() {
        one_time_damage_return info;
        info.bullet_name = name;
        info.damage = damage;
        info.cooldown = damage_cooldown;
        return info;
    }

    private void OnTriggerEnter2D(Collider2D col)  {
        GameObject col_object = col.gameObject;
        // Contact with the player is not handled here; the player side calls hit_player.
        if ( col_object.tag != "player") {
            if (blockable_tags.Contains(col_object.tag)) {
                hit_obstacle(col_object);
            }
            else if (col_object.tag == "player_bullet"){
                Debug.LogFormat("exit by hitting player's bullet {0}", col_object.name);
                root.SetActive(false);
            }
        }
    }
    void OnEnable() {
        // Example: protection_interval 0.3 and enabled at 5.0 means walls and ground are ignored
        // until Time.time passes 5.3.
        protection_exit_time = Time.time + protection_interval;
    }
    void hit_obstacle(GameObject obstacle) {
        if (Time.time > protection_exit_time) {
            Debug.Log("child hitted obstacle");
            root.SetActive(false);
        }
    }
}
