/*
 * Counts how often each key is recorded, kept in key order. The first Record of a key stores 1,
 * and each later one adds 1.
 */
using System.Collections.Generic;

namespace Oblafen.Collections;

public class Histogram<TKey>: SortedDictionary<TKey, uint> where TKey: notnull
{
    public void Record(TKey value)
    {
        if (ContainsKey(value)) 
        {
            this[value]++;
        }
        else
        {
            Add(value, 1);
        }
    }
}
