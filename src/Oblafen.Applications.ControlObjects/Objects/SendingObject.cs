/*
 * Base for collection objects that publish data, errors and info messages through Rx subjects and
 * carry a key gesture recorded by the user. The gesture is held as Keys and Modifiers, which are
 * the parts left in JSON serialization, and the Gesture getter rebuilds a MultiKeyGesture from
 * them on every read. Subscribers get only values sent after they subscribe, delivered
 * synchronously on the sender's thread.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.UI;
using EventManager = System.Windows.EventManager;

namespace Oblafen.Applications.ControlObjects.Objects;

public abstract partial class SendingObject<TData> : CollectionObject, IGesture, ISendingObject<TData>
{
    private readonly Subject<TData> _dataToSend = new ();
    private readonly Subject<Exception> error = new ();
    private readonly Subject<string> info = new ();
    
    [JsonIgnore]
    private MultiKeyGesture? gesture = null;
    
    [JsonIgnore]
    private readonly MultiKeyConfig multiKeyConfig = new ();

    /// <summary>
    /// This may be used, whenever a command from an external
    /// source needs to be triggered from within by the same logic.
    /// </summary>
    public abstract ICommand Click { get; }
    public abstract void Disable();

    public IObservable<TData> DataToSend => _dataToSend.AsObservable();
    public IObservable<Exception> Error => error.AsObservable();
    public IObservable<string> Info => info.AsObservable();
    
    [JsonIgnore]
    public MultiKeyGesture? Gesture
    {
        get
        {
            // With no keys the result is null, whatever Modifiers holds, and every other read
            // returns a new instance.
            if (Keys.Count == 0)
            {
                return null;
            }
            
            return new MultiKeyGesture(Keys, Modifiers);
        }
        set
        {
            gesture = value;
            // Assigning null resets Modifiers to None and Keys to an empty list.
            Modifiers = gesture?.Modifiers ?? ModifierKeys.None;
            Keys = gesture?.Keys?.ToList() ?? [];
            
            RaisePropertyChange(nameof(Gesture));
            RaisePropertyChange(nameof(GestureString));
        }
    }

    [JsonIgnore]
    public string GestureString => Gesture?.ToString() ?? "";
    /// <summary>
    /// Keys and Modifiers raise no change notifications; views are told of changes only when
    /// Gesture is set.
    /// </summary>
    public List<Key> Keys { get; set; } = [];
    public ModifierKeys Modifiers { get; set; }
    
    /// <summary>
    /// The toolkit generates a PreviewKeyDownCommand property from this method for binding from
    /// XAML.
    /// </summary>
    [RelayCommand]
    public void PreviewKeyDown(KeyEventArgs? e)
    {
        if (e == null)
        {
            return;
        }
        
        // Marking the event handled stops the recorded keys from also reaching the focused
        // control.
        e.Handled = true;
        
        // The same multiKeyConfig instance receives every key event in turn, and its result
        // replaces Gesture, which also refreshes Keys and Modifiers.
        Gesture = multiKeyConfig.CreateGestureFromSequenceOfKeyEvents(e);
    }
    
    /// <summary>
    /// Send data via Rx observable.
    /// </summary>
    /// <param name="data">TData to be transmitted.</param>
    protected void SendData(TData data)
    {
        // OnNext runs each subscriber before it returns, so a throwing subscriber propagates into
        // the caller.
        _dataToSend.OnNext(data);
    }

    protected void SendError(Exception ex)
    {
        error.OnNext(ex);
    }
    
    protected void SendInfo(string message)
    {
        info.OnNext(message);
    }
}
