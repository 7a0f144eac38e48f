/*
 * A plain on/off toggle: Click flips IsEnabled, and each assignment raises change notifications
 * for IsEnabled, Color and ToolTip so that bound views follow. No work starts here; subclasses
 * attach behaviour to the flag.
 */
using System.Text.Json.Serialization;
using System.Windows.Input;
using System.Windows.Media;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.UI;
using Oblafen.ViewModels;

namespace Oblafen.Applications.ControlObjects.Objects;

public abstract class EnableObject<TData> : SendingObject<TData>
{

    [JsonIgnore]
    public override ICommand Click => new RelayCommand(_ => IsEnabled = !IsEnabled);

    [JsonIgnore]
    public Brush Color => IsEnabled ? Brushes.DodgerBlue : Brushes.DarkGray;

    private bool isEnabled;
    
    [JsonIgnore]
    public bool IsEnabled
    {
        get => isEnabled;
        set
        {
            // Notifications are raised even when the value does not change.
            isEnabled = value;
            RaisePropertyChange(nameof(IsEnabled));
            RaisePropertyChange(nameof(Color));
            RaisePropertyChange(nameof(ToolTip));
        }
    }
    
    [JsonIgnore]
    public virtual string ToolTip => IsEnabled ? "Click to disable" : "Click to enable";

    public override void Disable()
    {
        IsEnabled = false;
        RaisePropertyChange(nameof(ToolTip));
        RaisePropertyChange(nameof(Color));
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing only clears the flag.
        IsEnabled = false;
    }
}
