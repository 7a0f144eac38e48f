using System.Collections.Generic;

namespace Oblafen.Collections;

/// <summary>
/// These extensions are very useful when creating a queue of animations to play one after the other.
///
/// For example, let's assume we have a type called "Point" and we create a queue with it:
///
///    var queue = new Queue<Point>()
///        .Append(new Point(1, 3))
///        .Append(new Point(3, 7));
///
///   OR
///
///   var queue = new Queue<Point>([new Point(-1, 2)])
///       .Append(new Point(1, 3))
///       .Append(new Point(3, 7))
///       .Prepend(new Point(3, -1));
///
/// It is also possible compose together and create a longer branch of queue chain:
///  
///     var queue = new Queue<Point>([..fromArray])
///         .AppendRange(fromArray)
///         .Append(new Point(1, 3))
///         .Prepend(new Point(3, -1))
///         .PrependRange(fromArray);
///
/// They allow appending or prepending types to a queue with a single item or with another queue.
///
/// </summary>
public static class QueueFluentExtensions
{
    /// <summary>
    /// Changes and returns the same queue, so calls can be chained.
    /// </summary>
    public static Queue<T> Append<T>(this Queue<T> queue, T item)
    {
        queue.Enqueue(item);
        return queue;
    }

    public static Queue<T> AppendRange<T>(this Queue<T> queue, IEnumerable<T> enumerable)
    {
        queue.EnqueueRange(enumerable);
        return queue;
    }

    /// <summary>
    /// A Queue cannot take an item at its front, so this builds and returns a new queue and leaves
    /// the original unchanged. For example, [a,b] with Prepend(x) gives [x,a,b].
    /// </summary>
    public static Queue<T> Prepend<T>(this Queue<T> queue, T item)
    {
        return new Queue<T>([item])
            .AppendRange(queue);
    }

    public static Queue<T> PrependRange<T>(this Queue<T> queue, IEnumerable<T> enumerable)
    {
        // The items of enumerable come first, in their own order. For example, [a] with
        // PrependRange([x,y]) gives [x,y,a].
        return new Queue<T>(enumerable)
            .AppendRange(queue);
    }
}
