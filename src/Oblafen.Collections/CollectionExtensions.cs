/*
 * Stateless helpers that iterate, test, copy, filter and edit sequences, lists and observable
 * collections. The edits work in place on the caller's collection, and some helpers throw when the
 * input is empty or an item is missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Oblafen.Collections;

public static class CollectionExtensions
{
    public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
    {
        foreach (T element in list) action(element);
    }

    public static bool IsEmpty<T>(this IEnumerable<T> list)
    {
        return !list.Any();
    }

    public static ObservableCollection<T> CloneObservable<T>(this ObservableCollection<T> coll)
    {
        // Items that implement ICloneable are cloned. All other items are added as they are, so
        // reference-type items are shared with the source collection.
        var newColl = new ObservableCollection<T>();

        foreach (var item in coll)
        {
            if (item is ICloneable cloneable)
            {
                newColl.Add((T)cloneable.Clone());
            }
            else
            {
                newColl.Add(item);
            }
        }

        return newColl;
    }

    /// <summary>
    /// Adds the items one at a time, in the order the range yields them.
    /// </summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> range)
        => range.ForEach(collection.Add);

    public static int Remove<T>(this ICollection<T> collection, Func<T, bool> condition)
    {
        // The matches are gathered into a list first, so the collection is not changed while Where
        // is still enumerating it. The returned value is the number of matches.
        var toRemove = collection.Where(condition).ToList();
        foreach (var item in toRemove)
        {
            collection.Remove(item);
        }

        return toRemove.Count;
    }

    public static int Replace<T>(this IList<T> list, T oldItem, T newItem)
    {
        var index = list.IndexOf(oldItem);
        // IndexOf returns -1 when the item is absent, which leads to the exception. Only the first
        // occurrence is replaced.
        if (index < 0 || index >= list.Count)
        {
            throw new ArgumentException($"Can not find object \"{oldItem}\" in \"{list}\".");
        }

        list[index] = newItem;
        return index;
    }

    /// <summary>
    /// Gets the first element that matches specified requirements or if non exists first element in the collection.
    /// Note, the collection cannot be empty.
    /// </summary>
    /// <param name="predicate">
    /// Optional condition which needs to be satisfied.
    /// When null or unsatisfied the first element in the collection is returned.
    /// </param>
    /// <exception cref="CollectionException"></exception>
    public static T FirstOrMatching<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
    {
        using var enumerator = enumerable.GetEnumerator();
        if (!enumerator.MoveNext())
        {
            throw new CollectionException("First or matching was not found due to empty IEnumerable.");
        }

        var first = enumerator.Current;
        // A null predicate returns the first element here, so the loop below never calls a null
        // predicate.
        if (predicate is null || predicate(first))
        {
            return first;
        }

        while (enumerator.MoveNext())
        {
            var current = enumerator.Current;
            if (predicate(current))
            {
                return current;
            }
        }

        // No later element matched, so the first element is returned. For example, [1, 2, 3] with
        // x > 5 returns 1.
        return first;
    }


    public static bool ContainsDuplicates<T>(IEnumerable<T> enumerable)
    {
        // Compares the distinct count with the total count using default equality, which
        // enumerates the source twice. For example, [1, 2, 2] gives 2 against 3, so the result is
        // true.
        return enumerable.Distinct().Count() != enumerable.Count();
    }
}
