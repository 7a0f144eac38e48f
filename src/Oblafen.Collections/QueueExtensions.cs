/*
 * Bulk queue operations. Dequeuing more items than the queue holds throws from Queue.Dequeue,
 * after the earlier items are already removed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Oblafen.Collections;

public static class QueueExtensions
{
    public static List<T> DequeueRange<T>(this Queue<T> queue, int count)
        => Enumerable.Repeat(0, count).Select(_ => queue.Dequeue()).ToList();

    /// <summary>
    /// ToList forces the lazy Select to run, so the items are actually dequeued and discarded.
    /// </summary>
    public static void DiscardRange<T>(this Queue<T> queue, int count)
        => Enumerable.Repeat(0, count).Select(_ => queue.Dequeue()).ToList();

    public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> enumerable)
        => enumerable.ForEach(queue.Enqueue);
}
