using Oblafen.Applications.Terminals.History;

namespace ComGuruTerminal.Terminal;

/// <summary>
/// Command history kept in its settings, so it survives a restart. Up walks to older commands,
/// Down back to newer ones and past the newest to an empty command.
/// </summary>
public sealed class CommandHistoryWithSetting : IStringHistoryProvider
{
    private readonly IStringHistorySettings settings;
    private int position;

    public CommandHistoryWithSetting(IStringHistorySettings settings)
    {
        this.settings = settings;
        position = settings.History.Count;
    }

    public void Add(string item)
    {
        var history = settings.History;
        if (!string.IsNullOrEmpty(item) && (history.Count == 0 || history[^1] != item))
        {
            history.Add(item);
            // The stored list changes only through the setter.
            settings.History = history;
        }
        position = history.Count;
    }

    public string GetPrevious()
    {
        var history = settings.History;
        position = Math.Max(position - 1, 0);
        return position < history.Count ? history[position] : string.Empty;
    }

    public string GetNext()
    {
        var history = settings.History;
        position = Math.Min(position + 1, history.Count);
        return position < history.Count ? history[position] : string.Empty;
    }
}
