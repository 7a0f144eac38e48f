/*
 * Runs an action on each key-value pair. The general overload holds a lock on the sequence object
 * for the whole loop.
 */
using System;
using System.Collections.Generic;

namespace Oblafen.Collections;

public static class DictionaryExtensions
{
    public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Action<KeyValuePair<TKey, TValue>> action)
    {
        foreach (var element in dictionary) action(element);
    }

    public static void ForEach<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> items, Action<KeyValuePair<TKey, TValue>> action)
    {
        lock (items)
        {
            foreach (var element in items) action(element);
        }
    }
}
