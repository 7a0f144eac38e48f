/*
 * An exception type for collection rule failures, with a static guard that throws it when a
 * sequence has no elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Oblafen.Collections;

public class CollectionException: Exception
{
    public CollectionException(string message) : base(message) { }

    public static void ThrowIfEmpty<T>(IEnumerable<T> collection, string message = "Collection cannot be empty.")
    {
        if (!collection.Any())
        {
            throw new CollectionException(message);
        }
    }
}
