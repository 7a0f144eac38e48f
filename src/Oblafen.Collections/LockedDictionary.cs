using System.Collections.Generic;

namespace Oblafen.Collections;

/// <summary>
/// Dictionary whose Locked methods lock on the instance itself. Inherited members take no lock, so
/// concurrent callers must use the Locked methods.
/// </summary>
public class LockedDictionary<TKey, TValue>: Dictionary<TKey, TValue>
    where TKey: notnull
{
    public LockedDictionary() { }

    public LockedDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

    public LockedDictionary(int capacity) : base(capacity) { }

    /// <summary>
    /// Locks the object while adding element
    /// </summary>
    public void AddLocked(TKey key, TValue value)
    {
        lock (this)
        {
            // Add throws ArgumentException for a duplicate key; TryAddLocked returns false
            // instead.
            Add(key, value);
        }
    }

    /// <summary>
    /// Safe way of copying a dictionary with a lock (may cause a deadlock on the external reference dictionary)
    /// </summary>
    public LockedDictionary<TKey, TValue> CopyLocked()
    {
        lock (this)
        {
            // The copy is taken under the lock, so it reflects one consistent state. The new
            // instance is a separate lock object.
            return new LockedDictionary<TKey, TValue>(this);
        }
    }

    public TValue GetLocked(TKey key)
    {
        lock (this)
        {
            // Throws KeyNotFoundException for a missing key.
            return this[key];
        }
    }

    /// <summary>
    /// Thread-safe Setter method (will throw an exception if key doesn't exist!)
    /// </summary>
    public void SetLocked(TKey key, TValue value)
    {
        lock (this)
        {
            // Only existing keys are updated; a missing key throws KeyNotFoundException.
            if (!ContainsKey(key)) throw new KeyNotFoundException();
            this[key] = value;
        }
    }

    /// <summary>
    /// Try to add the key and value to the dictionary locked, otherwise if it fails returns false.
    /// </summary>
    /// <returns>False if key already exists or otherwise, if key is added, true</returns>
    public bool TryAddLocked(TKey key, TValue value)
    {
        lock (this)
        {
            // The check and the add happen under one lock, so two threads cannot both add the same
            // key.
            if (ContainsKey(key)) return false;
            Add(key, value);
            return true;
        }
    }
}
