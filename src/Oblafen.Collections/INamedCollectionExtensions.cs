using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Oblafen.Collections;

public static class INamedCollectionExtensions
{
    /// <summary>
    /// Matches by Name only, using ordinal string equality. A different instance with the same name
    /// counts as contained.
    /// </summary>
    public static bool IsContained<T>(this IEnumerable<T> collection, T named)
        where T : IName
    {
        return collection.Any(x => x.Name == named.Name);
    }

    /// <summary>
    /// CallerArgumentExpression fills nameOfCollection with the caller's source text for the
    /// collection, so the exception can name it.
    /// </summary>
    public static T GetINamed<T>(this IEnumerable<T> collection, T named, [CallerArgumentExpression(nameof(collection))] string nameOfCollection = "")
        where T : IName
    {
        return collection.GetINamed(named.Name, nameOfCollection);
    }

    /// <summary>
    /// Gets the instance of IName type from the collection by its name.
    /// </summary>
    /// <param name="name">Name of the element should not be null nor empty.</param>
    /// <param name="nameOfCollection">Optionally, add the name of collection in the exception message.</param>
    /// <exception cref="CollectionException">If item is not found in the collection.</exception>
    public static T GetINamed<T>(this IEnumerable<T> collection, string name, [CallerArgumentExpression(nameof(collection))] string nameOfCollection = "")
        where T : IName
    {
        return collection.GetINamedWithAdditionalInfo(name, string.Empty, nameOfCollection);
    }

    /// <summary>
    /// Looks up by named.Name, so any instance with that name is returned, not necessarily named
    /// itself.
    /// </summary>
    public static T GetINamedWithAdditionalInfo<T>(this IEnumerable<T> collection, T named, string additionalInfo, [CallerArgumentExpression(nameof(collection))] string nameOfCollection = "")
        where T : IName
    {
        return collection.GetINamedWithAdditionalInfo(named.Name, additionalInfo, nameOfCollection);
    }

    /// <summary>
    /// Gets the instance of IName type from the collection by its name.
    /// </summary>
    /// <param name="name">Name of the element should not be null nor empty.</param>
    /// <param name="additionalInfo">Optionally, add more information to the exception, if item is not found.</param>
    /// <param name="nameOfCollection">Optionally, add the name of collection in the exception message.</param>
    /// <exception cref="ArgumentException">
    /// If the name is empty.
    /// </exception>
    /// <exception cref="CollectionException">If item is not found in the collection.</exception>
    public static T GetINamedWithAdditionalInfo<T>(this IEnumerable<T> collection, string name, string additionalInfo, [CallerArgumentExpression(nameof(collection))] string nameOfCollection = "")
        where T : IName
    {
        // Null or empty names are rejected before searching.
        ArgumentException.ThrowIfNullOrEmpty(name);

        // SingleOrDefault throws InvalidOperationException when two items share the name, so names
        // must be unique within the collection.
        T? found = collection.SingleOrDefault(x => x.Name == name);
        if (found is not null)
        {
            return found;
        }

        // additionalInfo is appended with no separator, so it should carry its own leading space
        // or punctuation.
        throw new CollectionException($"Can not find object \"{name}\" in \"{nameOfCollection}\"." + additionalInfo);
    }

    /// <summary>
    /// Gets the instance of IName type from the collection by its name.
    /// </summary>
    /// <param name="name">Name of the element should not be null nor empty.</param>
    /// <exception cref="ArgumentException">
    /// If the name is empty.
    /// </exception>
    public static T? GetINamedOrNull<T>(this IEnumerable<T> collection, string name)
        where T : IName
    {
        ArgumentException.ThrowIfNullOrEmpty(name);

        // Returns null when no item has the name. Duplicate names throw, as in
        // GetINamedWithAdditionalInfo.
        return collection.SingleOrDefault(x => x.Name == name);
    }

    /// <summary>
    /// Unlike the getters, this does not check name for null or empty. Duplicate names throw
    /// instead of returning false.
    /// </summary>
    public static bool TryGetByName<T>(this IEnumerable<T> collection, string name, [NotNullWhen(true)] out T? found)
        where T : IName
    {
        found = collection.SingleOrDefault(x => x.Name == name);
        return found is not null;
    }
}
