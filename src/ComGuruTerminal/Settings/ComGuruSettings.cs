/*
 * Holds the application's general settings as named values read and written through the
 * SettingsBase Get and Set helpers, several getters substituting a default for an empty stored
 * value. Construction also works out the folder holding the settings file from the settings
 * service, has the file service create it and keeps that path in AppConfigPath. Each property name
 * doubles as its storage key, so renaming a property stops it from reading values stored under the
 * old name.
 */
using System.Collections.Generic;
using System.IO;
using Oblafen.Applications.Files;
using Oblafen.Applications.Settings;
using Oblafen.Log;
using Oblafen.Strings;
using Oblafen.Telemetry.Tracing;

namespace ComGuruTerminal.Settings;

public sealed class ComGuruSettings : SettingsBase {
    /// <summary>
    /// Used only to wrap InitAppConfigFolder in a trace span.
    /// </summary>
    private readonly ITracing tracer = TracingFactory.GetTracer<ComGuruSettings>();

    public ComGuruSettings(ISettingsService<ComGuruSettings> settingsService,
                           IFileService                       fileService) : base(settingsService: settingsService) {
        InitAppConfigFolder(settingsService: settingsService,
                            fileService:     fileService);
    }

    public List<int> BaudRates {
        get {
            var rates = Get<List<int>>(name: nameof(BaudRates));
            // A missing or empty stored list is replaced by the built-in rates, which are written
            // back with Set so later reads find a stored list.
            if (rates is null || rates.Count == 0) {
                rates = [
                           110,
                           300,
                           600,
                           1200,
                           2400,
                           4800,
                           9600,
                           14400,
                           19200,
                           38400,
                           57600,
                           115_200,
                           128000,
                           256000,
                           576000
                       ];
                Set(value: rates,
                    name:  nameof(BaudRates));
            }

            return rates;
        }
        set => Set(value: value,
                   name:  nameof(BaudRates));
    }

    public int DefaultBaudRate {
        // A stored 0 reads as 9600, and any other value reads as stored, so 115200 reads back as
        // 115200; the setter stores 0 unchanged.
        get => Get<int>(name: nameof(DefaultBaudRate)) == 0 ? 9600 : Get<int>(name: nameof(DefaultBaudRate));
        set => Set(value: value,
                   name:  nameof(DefaultBaudRate));
    }

    public bool KeepHistory {
        get => Get<bool>(name: nameof(KeepHistory));
        set => Set(value: value,
                   name:  nameof(KeepHistory));
    }

    public string LastConnectedDevice {
        // A null stored value reads as an empty string, so callers never see null.
        get => Get<string>(name: nameof(LastConnectedDevice)) ?? string.Empty;
        set => Set(value: value,
                   name:  nameof(LastConnectedDevice));
    }

    public UnprintableCharacterView UnprintableCharRepresentation {
        get => Get<UnprintableCharacterView>(name: nameof(UnprintableCharRepresentation));
        set => Set(value: value,
                   name:  nameof(UnprintableCharRepresentation));
    }

    public bool NotFirstRun {
        get => Get<bool>(name: nameof(NotFirstRun));
        set => Set(value: value,
                   name:  nameof(NotFirstRun));
    }

    /// <summary>
    /// Assigned only during construction; stays empty when the settings path has no directory part.
    /// </summary>
    public string AppConfigPath { get; private set; } = string.Empty;

    private void InitAppConfigFolder(ISettingsService settingsService,
                                     IFileService     fileService) {
        using (tracer.Start(name: nameof(InitAppConfigFolder))) {
            // GetDirectoryName gives null for a root path and an empty string for a bare file
            // name.
            string? folder = Path.GetDirectoryName(path: settingsService.AppSettingPath);
            // A blank folder is neither created nor useful as a path, and in that case
            // AppConfigPath ends up empty.
            if (folder is not null && !string.IsNullOrWhiteSpace(value: folder)) {
                fileService.CreateFolder(folderName: folder);
            }

            AppConfigPath = folder ?? string.Empty;
            logger.Trace(message: $"Application configuration path: {AppConfigPath}");
        }
    }
}
