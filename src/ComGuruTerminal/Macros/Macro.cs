/*
 * Defines a named text that is sent when clicked. The click command calls SendData with Command,
 * and the Command setter stores the text, marks it invalid when null or empty and valid otherwise,
 * then raises a change notice.
 */
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.ViewModels;
using System.Text.Json.Serialization;
using System.Windows.Input;

namespace ComGuruTerminal.Macros;

public sealed class Macro : SendingObject<string>
{
    [JsonIgnore]
    public static string ToolTip => "Click to send data";

    private readonly Lazy<ICommand> click;
    private string command;

    [JsonIgnore]
    public override ICommand Click => click.Value;
    public byte[] Data { get; set; } = [];

    public Macro(string name, string command)
    {
        Name = name;
        Command = command;

        // The lambda reads Command only when it runs, so edits made after construction are what
        // gets sent; the command itself is created on the first read of Click.
        click = LazyCommandFactory.Create(_ => SendData(Command));
    }

    public Macro() : this(string.Empty, string.Empty)
    {
    }

    public override void Disable()
    {
    }

    public string Command
    {
        get => command;
        set 
        {
            command = value;

            if (string.IsNullOrEmpty(value))
            {
                SetInvalid("Message cannot be empty.", nameof(Command));
            }
            else
            {
                SetValid(nameof(Command));
            }

            RaisePropertyChange(nameof(Command));
        }
    }
}
