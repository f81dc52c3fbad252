/*
 * Keeps a min-heap as a ring of root trees linked through the nodes' Left, Right and Child fields.
 * minNode points at the smallest root, and nNodes counts every node. Insert only splices the node
 * in beside minNode. RemoveMin lifts the minimum's children into the root ring, unlinks the
 * minimum and has Consolidate merge roots of equal Degree. RemoveFromList leaves the removed
 * node's own links as they were, so callers reset them.
 */
using System;
using System.Collections.Generic;

namespace DataStructures.FibonacciHeap
{
    // a min-heap: the root list holds trees in heap order, and RemoveMin joins trees of equal degree
    public class FibonacciHeap<TElement, TPriority>
        where TPriority : IComparable<TPriority>
    {
        /// <summary>
        /// Lower bound for keys; Insert throws for any key that compares below it.
        /// </summary>
        private readonly TPriority minKeyValue;
        private FibonacciHeapNode<TElement, TPriority> minNode;
        private int nNodes;

        public FibonacciHeap(TPriority minKeyValue)
        {
            this.minKeyValue = minKeyValue;
        }

        public bool IsEmpty()
        {
            return minNode == null;
        }

        public int Size()
        {
            return nNodes;
        }

        public FibonacciHeapNode<TElement, TPriority> Min()
        {
            return minNode;
        }

        public void Insert(FibonacciHeapNode<TElement, TPriority> node)
        {
            if (node.Key.CompareTo(minKeyValue) < 0)
            {
                throw new ArgumentException("the key is below the heap's minimum key value");
            }
            if (minNode != null)
            {
                // AddToList overwrites the node's Left and Right, so a node still linked into
                // another ring is not taken out of it; a freshly constructed node points at itself
                // and splices in cleanly.
                AddToList(minNode, node);
                if (node.Key.CompareTo(minNode.Key) < 0)
                {
                    minNode = node;
                }
            }
            else
            {
                minNode = node;
            }
            nNodes++;
        }

        public FibonacciHeapNode<TElement, TPriority> RemoveMin()
        {
            var z = minNode;
            if (z == null)
            {
                return null;
            }
            // the children of the minimum go up to the root list
            while (z.Child != null)
            {
                var child = z.Child;
                // Child moves on to the next sibling before the current one is unlinked, so the
                // rest of the child ring stays reachable; a child that is its own neighbour is the
                // last one, and Child becomes null to end the loop.
                z.Child = child.Right == child ? null : child.Right;
                RemoveFromList(child);
                AddToList(z, child);
            }
            z.Degree = 0;
            RemoveFromList(z);
            // True only when the minimum had no children and no other roots, since lifted children
            // were spliced in right after z.
            if (z == z.Right)
            {
                minNode = null;
            }
            else
            {
                minNode = z.Right;
                Consolidate();
            }
            z.Left = z;
            z.Right = z;
            // Decremented after Consolidate, which sizes its degree table from a count that still
            // includes z and so is at least 2.
            nNodes--;
            return z;
        }

        private void Consolidate()
        {
            var arraySize = (int)Math.Floor(Math.Log(nNodes) * Constants.OneOverLogPhi) + 2;
            var degrees = new FibonacciHeapNode<TElement, TPriority>[arraySize];

            // Roots are copied out first because Link unsplices roots from the ring while the pass
            // runs.
            var roots = new List<FibonacciHeapNode<TElement, TPriority>>();
            var w = minNode;
            do
            {
                roots.Add(w);
                w = w.Right;
            } while (w != minNode);

            foreach (var root in roots)
            {
                var x = root;
                var d = x.Degree;
                // Example: root keys 5 then 3, both of degree 0. The 5 goes into slot 0. The 3
                // finds it there and, not being greater, stays the parent (ties do the same). It
                // takes 5 as a child and moves to slot 1.
                while (degrees[d] != null)
                {
                    var y = degrees[d];
                    if (x.Key.CompareTo(y.Key) > 0)
                    {
                        var temp = y;
                        y = x;
                        x = temp;
                    }
                    Link(y, x);
                    degrees[d] = null;
                    d++;
                }
                degrees[d] = x;
            }

            minNode = null;
            foreach (var node in degrees)
            {
                if (node == null)
                {
                    continue;
                }
                node.Left = node;
                node.Right = node;
                if (minNode == null)
                {
                    minNode = node;
                }
                else
                {
                    AddToList(minNode, node);
                    if (node.Key.CompareTo(minNode.Key) < 0)
                    {
                        minNode = node;
                    }
                }
            }
        }

        // makes y a child of x
        private static void Link(FibonacciHeapNode<TElement, TPriority> y, FibonacciHeapNode<TElement, TPriority> x)
        {
            RemoveFromList(y);
            y.Left = y;
            y.Right = y;
            if (x.Child == null)
            {
                x.Child = y;
            }
            else
            {
                AddToList(x.Child, y);
            }
            x.Degree++;
        }

        private static void AddToList(FibonacciHeapNode<TElement, TPriority> anchor, FibonacciHeapNode<TElement, TPriority> node)
        {
            node.Left = anchor;
            node.Right = anchor.Right;
            anchor.Right = node;
            node.Right.Left = node;
        }

        private static void RemoveFromList(FibonacciHeapNode<TElement, TPriority> node)
        {
            node.Left.Right = node.Right;
            node.Right.Left = node.Left;
        }
    }
}
