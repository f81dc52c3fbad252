/*
 * Shows the player's MP as a fill bar with a second bar for MP waiting to refill, keeping
 * alice_script.parameter.MP as the stored value. Every method first reads MP from the player
 * parameters and writes its result back, so changes made elsewhere are picked up. Update adds
 * pending refill in fixed-size steps every refill_interval seconds, capped at max_MP.
 */
using UnityEngine.UI;
using UnityEngine;

public class MP_bar : MonoBehaviour
{
    public Image mp_image;
    public Image mp_refill_image;
    public float MP_to_refill; // MP to refill, defaults to 0, means no MP to refill
    public float refill_amount_per_sec;
    public float refill_interval;

    private float last_refill_time;
    private float refill_amount_per_add;

    public float current_MP = 20f;
    public float max_MP = 20f;
    public alice.FSM alice_script;
    // Start is called before the first frame update
    void Start()
    {
        // Step size per tick, for example 5 MP/s with a 0.2 s interval gives 1 MP per tick.
        refill_amount_per_add = refill_amount_per_sec * refill_interval;
        max_MP = alice_script.parameter.max_MP;
        current_MP = max_MP;
    }

    // Update is called once per frame
    void Update()
    {
        current_MP = alice_script.parameter.MP;
        if (MP_to_refill > 0 && current_MP < max_MP)
        {
            // Time-based gate, so the refill speed doesn't depend on frame rate; a tick happens at
            // most once per interval.
            if (Time.time > last_refill_time + refill_interval)
            {
                last_refill_time = Time.time;
                // Takes a full step while more than one step is pending; otherwise it adds the
                // remainder and empties the pending amount.
                if (MP_to_refill > refill_amount_per_add)
                {
                    current_MP += refill_amount_per_add;
                    MP_to_refill -= refill_amount_per_add;
                }
                else
                {
                    current_MP += MP_to_refill;
                    MP_to_refill = 0;
                }
                if (current_MP > max_MP)
                {
                    current_MP = max_MP;
                }
            }
        }
        mp_image.fillAmount = current_MP / max_MP;
        // The refill bar shows current plus pending MP, so it reaches as far as the MP will once
        // the refill finishes.
        mp_refill_image.fillAmount = (current_MP + MP_to_refill) / max_MP;

        alice_script.parameter.MP = current_MP;
    }

    public void minus_MP(float amount)
    {
        current_MP = alice_script.parameter.MP;
        current_MP -= amount;
        if (current_MP < 0)
        {
            Debug.Log($"negative MP, that shouldn't happen");
            current_MP = 0;
        }
        alice_script.parameter.MP = current_MP;
    }

    public void add_refill_MP(float new_amount)
    {
        current_MP = alice_script.parameter.MP;
        MP_to_refill += new_amount;
        // Pending MP is capped so current plus pending never exceeds max_MP; for example, 15
        // current with max 20 limits pending to 5.
        if (current_MP + MP_to_refill > max_MP)
        {
            MP_to_refill = max_MP - current_MP;
        }
        alice_script.parameter.MP = current_MP;
    }

    /// <summary>
    /// instant refill, capped at max MP
    /// </summary>
    public void add_MP(float new_amount)
    {
        current_MP = alice_script.parameter.MP;
        current_MP += new_amount;
        if (current_MP > max_MP)
        {
            current_MP = max_MP;
        }
        // An instant gain shrinks the room left, so pending refill is cut back to fit under
        // max_MP.
        if (current_MP + MP_to_refill > max_MP)
        {
            MP_to_refill = max_MP - current_MP;
        }
        alice_script.parameter.MP = current_MP;
    }

    public bool check_enough(float amount_needed)
    {
        current_MP = alice_script.parameter.MP;
        if (current_MP >= amount_needed)
        {
            return true;
        }

        return false;
    }
}
