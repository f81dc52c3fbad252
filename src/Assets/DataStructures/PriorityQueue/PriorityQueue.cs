using System;
using DataStructures.FibonacciHeap;

namespace DataStructures.PriorityQueue
{
    /// <summary>
    /// Min-priority queue on a Fibonacci heap; the item whose priority compares lowest under
    /// IComparable is on top.
    /// </summary>
    public class
        PriorityQueue<TElement, TPriority> : IPriorityQueue<TElement, TPriority>
            where TPriority : IComparable<TPriority>
    {
        private readonly FibonacciHeap<TElement, TPriority> heap;

        public PriorityQueue(TPriority minPriority)
        {
            heap = new FibonacciHeap<TElement, TPriority>(minPriority);
        }

        public void Insert(TElement item, TPriority priority)
        {
            heap.Insert(new FibonacciHeapNode<TElement, TPriority>(item, priority));
        }

        /// <summary>
        /// Gets the item from the top of the queue.
        /// </summary>
        /// <returns>The item.</returns>
        public TElement Top()
        {
            // Top and Pop both read the heap minimum, so lower priority values come out first.
            return heap.Min().Data;
        }

        /// <summary>
        /// Gets and removes the item from the top of the queue.
        /// </summary>
        /// <returns>The item.</returns>
        public TElement Pop()
        {
            return heap.RemoveMin().Data;
        }

        public bool isEmpty()
        {
            return heap.IsEmpty();
        }

        public int Count()
        {
            return heap.Size();
        }
    }
}
