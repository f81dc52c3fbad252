/*
 * Tracks bullet names for a cooldown period. Each added name is stored with its expiry time
 * (current_time plus cooldown_time) in both a priority queue and a dictionary. Every query first
 * pops names off the top of the queue while their expiry has passed, removing them from the
 * dictionary as well. Dictionary.Add throws if a name is added while it is still stored.
 */
using System.Collections.Generic;
using DataStructures.PriorityQueue;

public class bulletChecker
{
    PriorityQueue<string, float> bullet_heap = new PriorityQueue<string, float>(-10);
    Dictionary<string , float> set = new Dictionary<string, float>();

    public void refresh()
    {
        // The queue top is checked through the dictionary's expiry; popping and removing together
        // keeps both containers holding the same names.
        while (!bullet_heap.isEmpty() && set[bullet_heap.Top()] < UnityEngine.Time.time)
        {
            string bullet_name = bullet_heap.Pop();
            set.Remove(bullet_name);
        }
    }
    public void addNewBullet(string bullet_name, float current_time, float cooldown_time)
    {
        refresh();
        // The expiry is stored, not the start time; for example, adding at 3.0 with cooldown 0.5
        // keeps the name until Time.time passes 3.5.
        bullet_heap.Insert(bullet_name, current_time + cooldown_time);
        set.Add(bullet_name, current_time + cooldown_time);
    }
    public bool checkExistence(string bullet_name)
    {
        refresh();
        return set.ContainsKey(bullet_name);
    }
    public int Count() {
        refresh();
        return bullet_heap.Count();
    }
}
