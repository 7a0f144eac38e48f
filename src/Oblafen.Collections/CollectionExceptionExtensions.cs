/*
 * The extension form of the empty-sequence guard, where the caller must pass the message.
 */
using System.Collections.Generic;

namespace Oblafen.Collections;

public static class CollectionExceptionExtensions
{
    public static void ThrowIfEmpty<T>(this IEnumerable<T> collection, string message)
        => CollectionException.ThrowIfEmpty(collection, message);
}
