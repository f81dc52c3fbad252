/*
 * Keeps sliding time windows of recent bullet events, using Unity's Time.time. bullet_recorder
 * stores each bullet name with its record time in insertion order. It drops entries older than
 * record_time from the front, and ignores a name that is still inside the window. bullet_recorder2
 * stores only hit timestamps, pruned the same way before each count. Both classes rely on times
 * being appended in nondecreasing order, so pruning only ever looks at the front entry.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using UnityEngine;


public class bullet_recorder
{
    public float record_time;
    /// <summary>
    /// Maps bullet name to a boxed float time; insertion order is time order, so index 0 is always
    /// the oldest entry.
    /// </summary>
    OrderedDictionary bullet_record_list = new OrderedDictionary();

    public bullet_recorder(float new_record_time) {
        record_time = new_record_time;
    }

    public int Count() {
        return bullet_record_list.Count;
    }

    public bool check_existence(string bullet_name) {
        // Expired names are purged before the lookup, so a name whose window has passed reads as
        // absent and can be recorded again.
        refresh_list();
        return bullet_record_list.Contains(bullet_name);
    }
    public void add_new_record(string bullet_name) {
        add_new_record(bullet_name, Time.time);
    }

    protected void add_new_record(string bullet_name, float bullet_time) {
        
        // A name already inside the window keeps its first time, so repeated hits never extend how
        // long it is remembered.
        if (check_existence(bullet_name)) {
            return;
        }
        append_at_end(bullet_name, bullet_time);
    }
    void append_at_end(string bullet_name, float bullet_time) {
        int insert_index = bullet_record_list.Count;
        bullet_record_list.Insert(insert_index, bullet_name, bullet_time);
    }
    public void refresh_list() {
        int length = bullet_record_list.Count;
        float current_time = Time.time;
        // Example: record_time 2 at Time.time 10 gives oldest_time 8; an entry stamped 7.9 is
        // removed, one stamped exactly 8 stays.
        float oldest_time = current_time - record_time;
        if(length > 0)
            Debug.Log(bullet_record_list[0]);

        // The loop stops at the first entry that is not too old, because later entries are newer;
        // the cast unboxes the stored float.
        while(length > 0 && (float) bullet_record_list[0] < oldest_time) {
            bullet_record_list.RemoveAt(0);
            length--;
        }
    }
}

public class bullet_recorder2
{
    public float time_period;
    List<float> hitted_time = new List<float>();
    public bullet_recorder2(float new_time_period) {
        time_period = new_time_period;
    }
    public void addNewHit() {
        
        refresh();
        hitted_time.Add(Time.time);
    }

    public void refresh() {
        if (hitted_time.Count > 0){
            float oldest_time = hitted_time[0];
            // Example: time_period 1 at Time.time 5 removes hits stamped before 4; the break stops
            // the loop once the list is empty.
            while (oldest_time < Time.time - time_period) {
                hitted_time.RemoveAt(0);
                if (hitted_time.Count == 0)
                    break;
                oldest_time = hitted_time[0];
            }
        }
        
    }
    public int getBulletHitCount() {
        refresh();
        return hitted_time.Count;
    }
    public void Clear(){
        hitted_time.Clear();
    }
    public int Count(){
        refresh();
        return hitted_time.Count;
    }
}
