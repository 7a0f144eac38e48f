/*
 * A queue capped at Limit items. Enqueue adds an item, raises Add, and then dequeues from the
 * front until the count is back within Limit, raising Remove at index 0 for each dropped item.
 * Every read and write takes one lock, and the events are raised while that lock is held.
 * Enumeration walks a copy taken under the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Oblafen.Collections;

[Serializable]
[DebuggerDisplay("Count = {Count}, Limit = {Limit}")]
public class FixedSizedQueue<T> : IReadOnlyCollection<T>, INotifyCollectionChanged
{
    [NonSerialized]
    private readonly Lock lockObject = new ();

    [NonSerialized]
    private readonly Queue<T> queue = new ();

    public event NotifyCollectionChangedEventHandler? CollectionChanged;

    public int Count
    {
        get
        {
            using (lockObject.EnterScope()) return queue.Count;
        }
    }

    public int Limit { get; }

    public FixedSizedQueue(int limit)
    {
        // Limit must be at least 1.
        ArgumentOutOfRangeException.ThrowIfLessThan(limit, 1);
        Limit = limit;
    }

    public FixedSizedQueue(IEnumerable<T> collection)
    {
        // Limit becomes the initial item count, so the queue starts full and each later Enqueue
        // drops one item. For example, 3 items give a Limit of 3.
        if (!collection.Any())
        {
            throw new ArgumentException($"Can not initialize the Queue with a null or empty collection", nameof(collection));
        }
        queue = new Queue<T>(collection);
        Limit = queue.Count;
    }

    /// <summary>
    /// Raises no CollectionChanged event.
    /// </summary>
    public void Clear()
    {
        using (lockObject.EnterScope()) queue.Clear();
    }
    
    public T Dequeue()
    {
        using (lockObject.EnterScope())
        {
            // Queue.Dequeue throws InvalidOperationException when the queue is empty.
            var item = queue.Dequeue();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return item;
        }
    }
    
    public void Enqueue(T item)
    {
        using (lockObject.EnterScope())
        {
            queue.Enqueue(item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));

            // For example, with Limit 2 and [a, b], Enqueue(c) gives [a, b, c], then a is dequeued
            // and a Remove is raised.
            while (queue.Count > Limit)
            {
                item = queue.Dequeue();
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, 0));
            }
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        // Copies the items into a list under the lock, so callers iterate a snapshot that later
        // changes do not affect.
        using (lockObject.EnterScope()) return new List<T>(queue).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
