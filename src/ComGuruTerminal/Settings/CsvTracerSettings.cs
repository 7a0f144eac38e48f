/*
 * Stores the CSV trace settings: the last file increment, the last folder and the file naming
 * policy. Reading the folder falls back to Documents\ComGuruTerminal\CsvTraces when nothing usable
 * is stored, and creates the returned folder if it is absent, so that getter touches the file
 * system.
 */
using System.IO;
using Oblafen.Applications.Settings;
using Oblafen.Files;

namespace ComGuruTerminal.Settings;

public sealed class CsvTracerSettings : SettingsBase {
    /// <summary>
    /// Worked out once for each instance from the current user's Documents folder.
    /// </summary>
    private readonly string defaultPath = Path.Combine(path1: Environment.GetFolderPath(folder: Environment.SpecialFolder.MyDocuments),
                                                       path2: "ComGuruTerminal",
                                                       path3: "CsvTraces");

    public CsvTracerSettings(ISettingsService<CsvTracerSettings> settingsService) : base(settingsService: settingsService) {
    }

    public int LastCsvTraceFileIncrement {
        get => Get<int>(name: nameof(LastCsvTraceFileIncrement));
        set => Set(value: value,
                   name:  nameof(LastCsvTraceFileIncrement));
    }

    public string LastCsvTraceFolderPath {
        get {
            string folderPath = Get<string>(name: nameof(LastCsvTraceFolderPath));
            // A null, empty or whitespace-only stored path means the default folder is used.
            folderPath = string.IsNullOrWhiteSpace(value: folderPath) ? defaultPath : folderPath;
            // Runs on every read, so a folder deleted since the last read is created again.
            CreatePathIfNotExists(path: folderPath);

            return folderPath;
        }
        set => Set(value: value,
                   name:  nameof(LastCsvTraceFolderPath));
    }

    /// <summary>
    /// CreateDirectory also creates any missing parent folders, and it throws for an invalid path
    /// or denied access; a log entry is written only when a folder is actually created.
    /// </summary>
    private void CreatePathIfNotExists(string path) {
        if (!Directory.Exists(path: path)) {
            var info = Directory.CreateDirectory(path: path);
            logger.Information(message: "Created directory: {Directory}",
                               args: info.FullName);
        }
    }

    public FileNamingPolicy CsvTraceFileNamingPolicy {
        // An unset policy reads as Incremental.
        get => Get<FileNamingPolicy?>(name: nameof(CsvTraceFileNamingPolicy)) ?? FileNamingPolicy.Incremental;
        set => Set(value: value,
                   name:  nameof(CsvTraceFileNamingPolicy));
    }
}
