namespace Oblafen.Applications.ControlObjects.Collections;

using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

/// <summary>
/// Service that manages a collection of items.
/// </summary>
public interface ICollectionService<TItem> : INotifyPropertyChanged where TItem : new()
{
    /// <summary>
    /// Raised when the collection changes.
    /// </summary>
    event NotifyCollectionChangedEventHandler? CollectionChanged;

    /// <summary>
    /// List of the items in the collection.
    /// </summary>
    IList<TItem> Items { get; }

    /// <summary>
    /// Adds an item to the collection.
    /// </summary>
    void Add(TItem item);

    /// <summary>
    /// Return the last item in a collection
    /// </summary>
    TItem Last();

    /// <summary>
    /// Removes an item from the collection.
    /// </summary>
    void Remove(TItem item);
}
