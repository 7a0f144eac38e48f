/*
 * Stores five independent on/off options through the SettingsBase Get and Set helpers, each under
 * its own property name; unlike the other settings classes here, no getter substitutes a default,
 * so each reads as whatever Get returns for its key.
 */
using Oblafen.Applications.Settings;

namespace ComGuruTerminal.Settings;

public sealed class FileExportSettings : SettingsBase {
    /// <summary>
    /// Only hands the typed settings service to the base class; nothing else is set up.
    /// </summary>
    public FileExportSettings(ISettingsService<FileExportSettings> settingsService) : base(settingsService: settingsService) {
    }

    public bool AppendComputerInfo {
        get => Get<bool>(name: nameof(AppendComputerInfo));
        set => Set(value: value,
                   name:  nameof(AppendComputerInfo));
    }

    public bool AppendDeviceInfo {
        get => Get<bool>(name: nameof(AppendDeviceInfo));
        set => Set(value: value,
                   name:  nameof(AppendDeviceInfo));
    }

    public bool AppendStartMessage {
        get => Get<bool>(name: nameof(AppendStartMessage));
        set => Set(value: value,
                   name:  nameof(AppendStartMessage));
    }

    public bool AppendEndMessage {
        get => Get<bool>(name: nameof(AppendEndMessage));
        set => Set(value: value,
                   name:  nameof(AppendEndMessage));
    }

    public bool AppendStatistic {
        get => Get<bool>(name: nameof(AppendStatistic));
        set => Set(value: value,
                   name:  nameof(AppendStatistic));
    }
}
