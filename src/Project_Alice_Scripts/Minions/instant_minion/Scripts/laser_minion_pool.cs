/*
 * Pool for laser minions. pop_minion returns null while putting_out is set, so only one minion is
 * placed at a time. create_one_minion parents each new copy under the pool, which laser_minion
 * relies on, and passes it the pool's timing values.
 */
using UnityEngine;

public class laser_minion_pool : static_minion_pool_base
{
    public bool putting_out;
    
    public float time_before_fire;
    public float time_during_fire;
    public float cooldown_time_after_fire;

    public override GameObject pop_minion()
    {
        if (putting_out)
        {
            return null;
        }
        else
        {
            return base.pop_minion();
        }
    }

    public override GameObject create_one_minion()
    {
        GameObject ret = Instantiate(minion_prototype);
        ret.transform.parent = transform;
        ret.GetComponent<laser_minion>().initialize(put_time, retreive_time, max_magnitude, time_before_fire, time_during_fire, cooldown_time_after_fire);
        return ret;
    }

}
