/*
 * Repeats work on a timer: while enabled, a System.Timers.Timer calls TimerElapsed every Period.
 * Click starts or stops the timer and then flips IsEnabled through the base command. PeriodString
 * is the editable text; it is parsed into Period and checked against a range of at least 1 ms and
 * under 1 day. Elapsed runs on a thread-pool thread, not the UI thread.
 */
using System.Text.Json.Serialization;
using System.Timers;
using System.Windows.Input;
using Periodic = System.Timers;
using Oblafen.ViewModels;

namespace Oblafen.Applications.ControlObjects.Objects;

public abstract class TimerObject<TData> : EnableObject<TData>
{
#pragma warning disable IDE1006
    /// <summary>
    /// AutoReset makes the timer fire again after each interval until it is stopped.
    /// </summary>
    protected readonly Periodic.Timer timer = new Periodic.Timer { AutoReset = true };
#pragma warning restore IDE1006

    /// <summary>
    /// The default text matches the 1000 ms interval set in the constructor.
    /// </summary>
    private string periodString = "00:00:01";
    
    protected TimerObject()
    {
        timer.Elapsed += TimerElapsed;
        timer.Interval = 1000;
    }

    public abstract void TimerElapsed(object sender, ElapsedEventArgs e);

    [JsonIgnore]
    public override ICommand Click =>
        new RelayCommand(
            obj =>
            {
                // IsEnabled is read before the base command flips it, so an enabled object stops
                // its timer and then turns disabled.
                if (IsEnabled)
                {
                    timer.Stop();
                }
                else
                {
                    timer.Start();
                }

                base.Click.Execute(obj);
            }
        );

    /// <summary>
    /// Gets or sets the millisecond period of
    /// resending.
    /// </summary>
    [JsonIgnore]
    public TimeSpan Period
    {
        get => TimeSpan.FromMilliseconds(timer.Interval);
        set
        {
            // Timer.Interval throws ArgumentException for zero or negative values, which puts
            // "00:00:00" into the format-error branch below.
            timer.Interval = value.TotalMilliseconds;
            RaisePropertyChange(nameof(Period));
        }
    }

    public string PeriodString
    {
        get => periodString;
        set
        {
            // The raw text is kept even when invalid, and Period is assigned before the range
            // checks. "2.00:00:00" therefore still sets a two-day interval while being marked
            // invalid, and "00:00:05" gives 5000 ms and is marked valid.
            periodString = value;

            try
            {
                Period = TimeSpan.Parse(value);
                
                // For example, "00:00:00.0005" parses to 0.5 ms, which the timer accepts but this
                // check marks invalid.
                if (Period.TotalMilliseconds < 1)
                {
                    SetInvalid("Period must be greater than 0.", nameof(PeriodString));
                }
                else if (Period.TotalDays >= 1)
                {
                    SetInvalid("Period must be less than 1 day.", nameof(PeriodString));
                }
                else
                {
                    SetValid(nameof(PeriodString));
                }
            }
            catch (Exception)
            {
                SetInvalid("Invalid period format, it must be HH:mm:ss.", nameof(PeriodString));
            }
            
            RaisePropertyChange(nameof(PeriodString));
        }
    }

    public override void Disable()
    {
        // The timer is stopped first, because base.Disable only clears the flag.
        timer.Stop();
        base.Disable();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The handler is unhooked before stopping so that no further Elapsed call reaches a
            // disposed object.
            timer.Elapsed -= TimerElapsed;

            timer.Stop();
            timer.Dispose();
        }
        
        base.Dispose(disposing);
    }
}
