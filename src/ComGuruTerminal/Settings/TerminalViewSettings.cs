/*
 * Stores the terminal message view options and exposes them through IMessageViewSettings: how many
 * messages to display, whether timestamps show, the sort order and whether info and handshake
 * messages show.
 */
using Oblafen.Applications.Settings;
using Oblafen.Applications.Terminals;

namespace ComGuruTerminal.Settings;

public sealed class TerminalViewSettings : SettingsBase, IMessageViewSettings {
    public TerminalViewSettings(ISettingsService<TerminalViewSettings> settingsService) : base(settingsService: settingsService) {
    }

    public int DisplayedMessages {
        // Any stored value of 4 or less, including 0 or a negative number, reads as 4, while 100
        // reads as 100; the setter stores whatever it is given, so a stored 2 still reads back as
        // 4.
        get => Get<int>(name: nameof(DisplayedMessages)) <= 4 ? 4 : Get<int>(name: nameof(DisplayedMessages));
        set => Set(value: value,
                   name:  nameof(DisplayedMessages));
    }

    public bool ShowTimestamp {
        get => Get<bool>(name: nameof(ShowTimestamp));
        set => Set(value: value,
                   name:  nameof(ShowTimestamp));
    }

    public SortOrder SortOrder {
        // No default is substituted here, so an unset order reads as whatever Get returns for
        // SortOrder.
        get => Get<SortOrder>(name: nameof(SortOrder));
        set => Set(value: value,
                   name:  nameof(SortOrder));
    }

    public bool ShowInfoMessages {
        get => Get<bool>(name: nameof(ShowInfoMessages));
        set => Set(value: value,
                   name:  nameof(ShowInfoMessages));
    }

    public bool ShowHandshakeMessages {
        get => Get<bool>(name: nameof(ShowHandshakeMessages));
        set => Set(value: value,
                   name:  nameof(ShowHandshakeMessages));
    }
}
