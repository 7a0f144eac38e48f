using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;

namespace Oblafen.Collections;

/// <summary>
/// List wrapper whose members take a private lock. CollectionChanged is raised after the lock is
/// released and always with Reset, so listeners must reread the whole list.
/// </summary>
public class LockedList<T>: IList<T>, IReadOnlyList<T>, INotifyCollectionChanged
{
    private readonly List<T> list;
    private readonly Lock syncObject = new ();

    public event NotifyCollectionChangedEventHandler? CollectionChanged;

    public LockedList()
    {
        list = new List<T>();
    }

    public LockedList(IEnumerable<T> enumerable)
    {
        list = enumerable.ToList();
    }
    
    public LockedList(int capacity)
    {
        list = new List<T>(capacity);
    }

    public int Count
    {
        get
        {
            using (syncObject.EnterScope()) return list.Count;
        }
    }
    public T this[int index]
    {
        get
        {
            using (syncObject.EnterScope()) return list[index];
        }
        set
        {
            using (syncObject.EnterScope()) list[index] = value;
        }
    }

    /// <summary>
    /// Append the element at the end of the list
    /// </summary>
    public virtual void Add(T item)
    {
        using (syncObject.EnterScope()) list.Add(item);
        // The event is raised outside the lock, so handlers run without holding it and may query
        // the list.
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public virtual void AddRange(IEnumerable<T> items)
    {
        // items is enumerated while the lock is held.
        using (syncObject.EnterScope()) list.AddRange(items);
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Clears the list, removing all elements at once.
    /// </summary>
    public virtual void Clear()
    {
        using (syncObject.EnterScope()) list.Clear();
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public virtual bool Contains(T item)
    {
        using (syncObject.EnterScope()) return list.Contains(item);
    }

    public virtual void CopyTo(T[] array, int arrayIndex)
    {
        using (syncObject.EnterScope()) list.CopyTo(array, arrayIndex);
    }

    public IEnumerator<T> GetEnumerator()
    {
        // Enumerates a snapshot taken under the lock, so writers can go on while a caller iterates.
        using (syncObject.EnterScope()) return list.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(T item)
    {
        using (syncObject.EnterScope()) return list.IndexOf(item);
    }

    /// <summary>
    /// Inserts an element at a given position.
    /// </summary>
    /// <param name="index">Zero-based index where to insert an element. Cannot be greater than the size - 1.</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public virtual void Insert(int index, T item)
    {
        using (syncObject.EnterScope())
        {
            if (index < 0 || index >= list.Count) throw new ArgumentOutOfRangeException(nameof(index), "Index is out of range.");
        
            list.Insert(index, item);
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Adds an item before to any desired type (unlike Insert, which gets an element index).
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    public virtual void AddBefore(T item, Type insertBefore)
    {
        using (syncObject.EnterScope())
        {
            // Matches the exact runtime type, so subclasses of insertBefore do not match. Null
            // elements never match.
            var first = list.FirstOrDefault(x => x?.GetType() == insertBefore);
            if (first is null) throw new ArgumentException($"Can not find object in {list}.");
            // Inserts before the first element of that type.
            list.Insert(list.IndexOf(first), item);
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Removes the first occurrence of the specified item.
    /// </summary>
    /// <param name="item">Item to remove.</param>
    /// <returns>True if removed, otherwise false.</returns>
    public virtual bool Remove(T item)
    {
        bool removed;
        // Reset is raised only when an item was actually removed.
        using (syncObject.EnterScope()) removed = list.Remove(item);
        if (removed)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return removed;
    }

    /// <summary>
    /// Removes all items that match the specified condition.
    /// </summary>
    /// <param name="condition">The condition to match against the items.</param>
    /// <returns>True if the item was removed; otherwise, false.</returns>
    public virtual bool Remove(Predicate<T> condition)
    {
        bool removed;
        // RemoveAll returns the number removed, so any nonzero count means at least one item
        // matched.
        using (syncObject.EnterScope()) removed = list.RemoveAll(condition) != 0;
        if (removed)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return removed;
    }

    /// <summary>
    /// Removes all items that match the specified condition and disposes the elements.
    /// </summary>
    /// <param name="condition">The condition to match against the items.</param>
    /// <returns>True if the item was removed; otherwise, false.</returns>
    public virtual bool RemoveAndDispose(Func<T, bool> condition)
    {
        bool removed;
        using (syncObject.EnterScope())
        {
            removed = false;
            // Matches are copied first, so the list is not changed while being enumerated. Each
            // item is disposed right after removal, while the lock is still held.
            foreach (var item in list.Where(condition).ToList())
            {
                list.Remove(item);
                removed = true;
                if (item is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }
        if (removed)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return removed;
    }

    /// <summary>
    /// Removes an element at a given position.
    /// </summary>
    /// <param name="index">Zero-based element index.</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public virtual void RemoveAt(int index)
    {
        using (syncObject.EnterScope())
        {
            if (index < 0 || index >= list.Count) throw new ArgumentOutOfRangeException(nameof(index), "Index is out of range.");
            list.RemoveAt(index);
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Replaces the old item with the new one. It re-uses the store index (as opposed to the Replace extensions method).
    /// Useful for collection gathering listeners that need to update their state.
    /// </summary>
    /// <returns>Index that the old item was store in</returns>
    public virtual int Replace(T oldItem, T newItem)
    {
        int index;
        using (syncObject.EnterScope())
        {
            index = list.IndexOf(oldItem);
            // Throws ArgumentException when oldItem is absent. Only the first occurrence is
            // replaced.
            if (index < 0 || index >= list.Count) throw new ArgumentException($"Can not find object {oldItem} in {list}");

            list[index] = newItem;
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return index;
    }

    /// <summary>
    /// Replaces the first element that match the condition.
    /// If none was found, appends it to the end of the list.
    /// If by the condition, there are more elements found, all are removed.
    /// This method is appropriate for collection modifying UI listeners.
    /// </summary>
    /// <returns>Index that the old item was store in if it existed, otherwise the index of the appended element</returns>
    public virtual int ReplaceOrAdd(Func<T, bool> condition, T newItem)
    {
        int index;
        using (syncObject.EnterScope())
        {
            // Example with matches x: [a,x,b,x] gives index 1. Removing both x leaves [a,b],
            // inserting gives [a,n,b], and 1 is returned.
            var all = list.Where(condition).ToList();
            if (all.Count == 0)
            {
                list.Add(newItem);
                index = list.Count-1;
            }
            else
            {
                index = list.IndexOf(all.First());

                foreach (var other in all)
                {
                    list.Remove(other);
                }

                // All other matches come after the first one, so index can only reach Count when
                // everything from the first match onward was removed. In that case the new item is
                // appended. For example, [a,x] becomes [a,n].
                if (index < 0 || index >= list.Count)
                {
                    list.Add(newItem);
                }
                else
                {
                    list.Insert(index, newItem);
                }
            }
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return index;
    }

    /// <summary>
    /// Sort a LockedList, which returns a new locked List<T />
    /// </summary>
    public virtual LockedList<T> Sort<U>(Func<T, U> expression)
        where U: IComparable<U>
    {
        using (syncObject.EnterScope())
        {
            // Sorts a copy, so this list keeps its order. List.Sort is not stable, so items with
            // equal keys may swap.
            var asList = list.ToList();
            asList.Sort((x, y) => expression(x).CompareTo(expression(y)));

            var result = new LockedList<T>();
            foreach (var elem in asList)
            {
                // Add raises events on the new list, which has no subscribers yet.
                result.Add(elem);
            }

            return result;
        }
    }

    public T[] ToArray()
    {
        // Returns a snapshot copy taken under the lock.
        using (syncObject.EnterScope()) return list.ToArray();
    }

    bool ICollection<T>.IsReadOnly => false;
}
