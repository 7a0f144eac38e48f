/*
 * Runs the asynchronous Run work while IsEnabled is true. Turning it on starts Run with a fresh
 * token, and turning it off cancels that token. When Run ends, a fault goes to SendError and the
 * object falls back to disabled. The continuation is scheduled on the synchronization context
 * current when the setter runs, so the setter has to be called on a thread that has one (the UI
 * thread); otherwise FromCurrentSynchronizationContext throws.
 */
using System.Text.Json.Serialization;
using System.Windows.Input;
using System.Windows.Media;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.UI;
using Oblafen.ViewModels;

namespace Oblafen.Applications.ControlObjects.Objects;

public abstract class CancelableObject<TData> : SendingObject<TData>
{
    private CancellationTokenSource cancellationTokenSource = new ();

    [JsonIgnore]
    public override ICommand Click => new RelayCommand(_ => IsEnabled = !IsEnabled);

    protected virtual Task Run(CancellationToken token) => Task.CompletedTask;
    
    [JsonIgnore]
    public Brush Color => IsEnabled ? Brushes.DodgerBlue : Brushes.DarkGray;

    private bool isEnabled;
    
    [JsonIgnore]
    public bool IsEnabled
    {
        get => isEnabled;
        set
        {
            var wasEnabled = isEnabled;
            isEnabled = value;

            // Setting true while a run is already active starts another Run and replaces the
            // stored source; the earlier run keeps its own token and finishes on its own.
            if (isEnabled)
            {
                // Start a new token
                var source = cancellationTokenSource = new CancellationTokenSource();

                Run(source.Token).ContinueWith(t =>
                    {
                        if (t.IsFaulted && t.Exception != null)
                        {
                            // t.Exception is an AggregateException that wraps whatever Run threw.
                            SendError(t.Exception);
                        }

                        // Only the current run, still enabled, goes idle through the property, so
                        // bindings follow; a run replaced by a newer one leaves that one alone.
                        if (source == cancellationTokenSource && isEnabled)
                        {
                            IsEnabled = false;
                        }
                        // Disposes only this run's own source.
                        source.Dispose();
                    }, TaskScheduler.FromCurrentSynchronizationContext()
                );
            }
            else if (wasEnabled)
            {
                // Only a true-to-false change cancels; setting false when already false just
                // raises the notifications.
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            RaisePropertyChange(nameof(IsEnabled));
            RaisePropertyChange(nameof(Color));
            RaisePropertyChange(nameof(ToolTip));
        }
    }

    [JsonIgnore]
    public virtual string ToolTip => IsEnabled ? "Click to cancel" : "Click to run";
    
    public override void Disable()
    {
        IsEnabled = false;
        RaisePropertyChange(nameof(ToolTip));
        RaisePropertyChange(nameof(Color));
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing goes through the setter, so any active run is cancelled.
        IsEnabled = false;
    }
}
