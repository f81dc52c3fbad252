using System.Collections.Generic;
using PriorityQueue = DataStructures.PriorityQueue.PriorityQueue<float, float>;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PriorityQueueTests
{
    [Fact]
    public void pops_in_priority_order_through_the_heap()
    {
        // as bulletChecker and pos_minion_pool use it: times as priorities, the earliest first
        var queue = new PriorityQueue(-10);
        // Twelve times with a tie at 0.25 and a zero, so equal priorities and the smallest value
        // are both checked.
        float[] times = { 3.5f, 0.25f, 7f, 1f, 0.25f, 9.5f, 2f, 5f, 4f, 6f, 8f, 0f };
        foreach (float t in times) queue.Insert(t, t);

        Assert.Equal(12, queue.Count());
        Assert.Equal(0f, queue.Top());
        var popped = new List<float>();
        while (!queue.isEmpty())
        {
            popped.Add(queue.Pop());
            // one that comes in after the heap has consolidated still goes out in its place
            if (popped.Count == 4) queue.Insert(1.5f, 1.5f);
        }
        // The twelve plus the late 1.5, which follows the four already out: 0, 0.25, 0.25, 1.
        Assert.Equal(new[] { 0f, 0.25f, 0.25f, 1f, 1.5f, 2f, 3.5f, 4f, 5f, 6f, 7f, 8f, 9.5f }, popped);
    }
}
