using System.IO;
using System.Text;
using System.Windows.Input;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.Terminals.History;

namespace ComGuruTerminal.Terminal;

/// <summary>
/// A terminal: the command being typed, its history, sending it, and saving the messages to a
/// file framed by a header and a footer.
/// </summary>
public abstract class TerminalViewModel<T> : MessageContainer<T> where T : IMessage
{
    private readonly IStringHistoryProvider history;
    private string command = string.Empty;

    protected TerminalViewModel(IMessageCollection<T> messageCollection, IMessageViewSettings settings, IStringHistoryProvider history)
        : base(messageCollection, settings)
    {
        this.history = history;
    }

    public string Command
    {
        get => command;
        set
        {
            command = value;
            RaisePropertyChange(nameof(Command));
        }
    }

    /// <summary>
    /// Sends the command, keeps it in the history and empties the command box.
    /// </summary>
    public ICommand SendCommand => new RelayCommand(_ =>
    {
        DefaultCommand();
        AddCommandToHistory();
        Command = string.Empty;
    });

    /// <summary>
    /// Asks for a file and writes the messages to it.
    /// </summary>
    public ICommand SaveToFile => new RelayCommand(_ =>
    {
        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            FileName = $"{FilePrefix}_{DateTime.Now:yyyyMMdd-HHmmss}",
            DefaultExt = ".txt",
            Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*"
        };
        if (dialog.ShowDialog() == true)
        {
            Save(dialog.FileName);
        }
    }, _ => Messages.Count > 0);

    public virtual string FilePrefix => "Trace";

    public void HistoryUp() => Command = history.GetPrevious();

    public void HistoryDown() => Command = history.GetNext();

    /// <summary>
    /// Messages arrive from the port's thread meanwhile; the collection adds them under the lock
    /// of its list, so the header, the lines and the footer are written from one snapshot.
    /// </summary>
    public void Save(string path)
    {
        var text = new StringBuilder();
        lock (Messages)
        {
            text.Append(Header());
            Messages.ForEach(message => text.AppendLine(TraceLine(message)));
            text.Append(Footer());
        }
        File.WriteAllText(path, text.ToString());
    }

    protected void AddCommandToHistory() => history.Add(Command);

    protected abstract void DefaultCommand();

    protected abstract string TraceLine(T message);

    protected virtual string Header() => string.Empty;

    protected virtual string Footer() => string.Empty;
}
