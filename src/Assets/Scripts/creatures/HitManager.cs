/*
 * Base for enemy damage handling: while a collider on one of playerBulletLayer's layers stays in
 * this trigger, wasHit reads the bullet's info. For each bullet name not already held by the
 * recorder, it runs deductHealth, records the bullet, then calls effectAfterHit, checkTransition
 * and additionalProcess, which subclasses override.
 */
using UnityEngine;

public abstract class HitManager : MonoBehaviour
{
    public EnemyAI enemy_AI;
    public LayerMask playerBulletLayer;
    protected bulletChecker recorder;
    protected abstract void OnStarting();

    private void Start()
    {
        recorder = new bulletChecker();
        OnStarting();
    }

    public bool checkInLayer(int layer)
    {
        // Bit test on the layer mask: layer 8 gives 1 << 8 = 256, which is true when the mask
        // includes that bit.
        return ((playerBulletLayer.value & (1 << layer))>0);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (checkInLayer(col.gameObject.layer))
        {

            wasHit(col);
        }
        
    }

    public virtual void wasHit(Collider2D col)
    {
        // Every collider on a player bullet layer must carry a player_attack component.
        one_time_damage_return info = col.gameObject.GetComponent<player_attack>().get_bullet_info();

        if (!recorder.checkExistence(info.bullet_name))
        {

            deductHealth(info);


            recorder.addNewBullet(info.bullet_name, Time.time, info.cooldown);
            effectAfterHit();


            checkTransition();


            additionalProcess(col);

        }

    }


    public virtual void deductHealth(one_time_damage_return damage)
    {
        Debug.Log("deductHealth not implemented");
    }

    public virtual void effectAfterHit()
    {
        Debug.Log("effectAfterHit not implemented");

    }
    public virtual void checkTransition()
    {
        Debug.Log("checkTransition not implemented");

    }

    public virtual void additionalProcess(Collider2D col)
    {
        Debug.Log("checkTransition not implemented");

    }

    public int getRecorderCount()
    {
        return recorder.Count();
    }

}
