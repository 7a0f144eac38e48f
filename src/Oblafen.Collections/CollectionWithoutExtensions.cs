/*
 * Lazy filters that yield the source minus the elements chosen by position, predicate or value.
 * Nothing is evaluated until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Oblafen.Collections;

public static class CollectionWithoutExtensions
{
    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, int index)
        => source.Where((x,i) => i != index);

    /// <summary>
    /// Indices are compared with source positions, so negative indices and indices past the end
    /// match nothing. For example, [a, b, c] without 0 and 2 yields b.
    /// </summary>
    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, params int[] indices)
        => source.Where((_, i) => !indices.Contains(i));

    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, IEnumerable<int> indices)
        => source.Where((_, i) => !indices.Contains(i));


    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, Func<T, bool> predicate) => source.Where(x => !predicate(x));

    /// <summary>
    /// Uses default equality, so every element equal to value is dropped, not only the first.
    /// </summary>
    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, T value) => source.Where(x => !EqualityComparer<T>.Default.Equals(x, value));

    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, params T[] values)
        => source.Where(x => !values.Contains(x));

    /// <summary>
    /// values is searched once for each source element.
    /// </summary>
    public static IEnumerable<T> Without<T>(this IEnumerable<T> source, IEnumerable<T> values)
        => source.Where(x => !values.Contains(x));
}
