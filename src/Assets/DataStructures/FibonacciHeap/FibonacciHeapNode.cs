/*
 * Holds one heap entry: its data, its fixed key, and the links and child count that FibonacciHeap
 * rewires.
 */
using System;

namespace DataStructures.FibonacciHeap
{
    public class FibonacciHeapNode<TElement, TPriority>
        where TPriority : IComparable<TPriority>
    {
        public FibonacciHeapNode(TElement data, TPriority key)
        {
            Data = data;
            Key = key;
            // A new node is a ring of one, which Insert relies on when the heap is empty.
            Left = this;
            Right = this;
        }

        public TElement Data { get; }
        public TPriority Key { get; }

        // the circular list of siblings, the first child and the number of children
        public FibonacciHeapNode<TElement, TPriority> Left { get; set; }
        public FibonacciHeapNode<TElement, TPriority> Right { get; set; }
        public FibonacciHeapNode<TElement, TPriority> Child { get; set; }
        public int Degree { get; set; }
    }
}
