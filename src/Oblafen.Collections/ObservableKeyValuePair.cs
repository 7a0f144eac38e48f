/*
 * A mutable key-value pair that raises PropertyChanged with the property name each time Key or
 * Value is set, even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Oblafen.Collections;

public class ObservableKeyValuePair<TKey, TValue>: INotifyPropertyChanged
{
    private TKey key;
    private TValue value;
    
    public event PropertyChangedEventHandler? PropertyChanged;

    public ObservableKeyValuePair(TKey key, TValue value)
    {
        this.key = key;
        this.value = value;
    }
    
    public TKey Key
    {
        get => key;
        set
        {
            key = value;
            NotifyPropertyChanged(nameof(Key));
        }
    }
    
    public TValue Value
    {
        get => value;
        set
        {
            this.value = value;
            NotifyPropertyChanged(nameof(Value));
        }
    }

    /// <summary>
    /// Callers can raise a change by hand. With no argument, the name of the calling member is
    /// used.
    /// </summary>
    public void NotifyPropertyChanged([CallerMemberName] string? propName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
    }
}
