using System.IO.Ports;
using System.Timers;

using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Objects;

using Timer = System.Timers.Timer;

namespace ComGuruTerminal.Timers;

/// <summary>
/// Represents a sending timer that can send predefined data over a <see cref="SerialPort"/> at specified intervals.
/// </summary>
/// <remarks>
/// Inherits from <see cref="TimerObject{TData}"/>, specialized for string data.
/// Use to automate repetitive sending of commands or messages to connected devices.
/// </remarks>
public sealed class TimedCommand : TimerObject<string>
{
    private string command = string.Empty;

    /// <summary>
    /// Each tick sends the current Command text, so an edit takes effect on the next tick.
    /// </summary>
    public override void TimerElapsed(object? sender, ElapsedEventArgs e)
    {
        SendData(Command);
    }

    /// <summary>
    /// Gets or set data to be sent by the timer.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> contains data to be transmitted.
    /// </value>
    public string Command
    {
        get => command;
        set
        {
            command = value;
            // An empty command is marked invalid, but it is still stored and sent if the timer
            // runs.
            if (string.IsNullOrEmpty(value))
            {
                SetInvalid("Data cannot be empty.", nameof(Command));
            }
            else
            {
                SetValid(nameof(Command));
            }
            RaisePropertyChange(nameof(Command));
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimedCommand"/> class with default state.
    /// </summary>
    public TimedCommand()
    {
        // Run through the setter so a new timer starts out marked invalid until data is entered.
        Command = string.Empty;
    }

}
