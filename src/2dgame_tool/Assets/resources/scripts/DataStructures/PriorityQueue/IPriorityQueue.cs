using System;
namespace DataStructures.PriorityQueue
{
    /// <typeparam name="TKey">Priority of the item in the queue</typeparam>
    /// <typeparam name="T">Type of item</typeparam>
    public interface IPriorityQueue<T, in TKey> where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Order comes from TKey's CompareTo.
        /// </summary>
        void Insert(T item, TKey priority);

        // return the first item from priority list
        T Top();
        // pop the first item from priority list
        T Pop();
    }
}
