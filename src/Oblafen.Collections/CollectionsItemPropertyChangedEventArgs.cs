using System;
using System.ComponentModel;

namespace Oblafen.Collections;

/// <summary>
/// Event arguments that carry the name of a changed property of a collection item.
/// Additionally you can access the reference to the object that notified the change.
/// </summary>
public class CollectionsItemPropertyChangedEventArgs : EventArgs
{
    public CollectionsItemPropertyChangedEventArgs(PropertyChangedEventArgs propertyChangedArgs, object sender)
    {
        // A null property name is stored as an empty string, so PropertyName is never null.
        PropertyName = propertyChangedArgs.PropertyName ?? string.Empty;
        Sender = sender;
    }

    public virtual string PropertyName { get; }

    public virtual object Sender { get; }
}
