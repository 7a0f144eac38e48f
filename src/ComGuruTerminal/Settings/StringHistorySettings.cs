/*
 * Keeps a string history list in the settings service; when Get returns null, the getter gives a
 * new empty list without saving it.
 */
using Oblafen.Applications.Settings;
using Oblafen.Applications.Terminals.History;

namespace ComGuruTerminal.Settings;

internal sealed class StringHistorySettings : SettingsBase, IStringHistorySettings
{
    public StringHistorySettings(ISettingsService<StringHistorySettings> settingsService) : base(settingsService)
    {
    }

    public List<string> History
    {
        get => Get<List<string>>() ?? [];
        set => Set(value);
    }
}
