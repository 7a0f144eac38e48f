/*
 * Stores the trace options through the settings service and gives a default when Get returns null:
 * text format, both metadata parts, incremental file naming and a timestamp pattern. Reading the
 * folder path falls back to a Traces path under the Documents folder and creates that folder on
 * disk if it is missing.
 */
using Oblafen.Applications.Settings;
using Oblafen.Applications.Trace;
using Oblafen.Files;
using System.IO;

namespace ComGuruTerminal.Settings;

public sealed class TracerSettings : SettingsBase, ITracerSettings
{
    private readonly string defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                                      "ComGuruTerminal",
                                                      "Traces");

    public TracerSettings(ISettingsService<TracerSettings> settingsService) : base(settingsService)
    {
    }

    public bool AutoTrace
    {
        get => Get<bool>();
        set => Set(value);
    }

    public DataFormat DataFormat
    {
        get => Get<DataFormat?>() ?? DataFormat.Text;
        set => Set(value);
    }

    public string Format
    {
        get => Get<string>() ?? "yyyy-MM-dd HH:mm:ss.fff";
        set => Set(value);
    }
    public int LastTraceFileIncrement
    {
        get => Get<int>();
        set => Set(value);
    }
    public string LastTraceFolderPath
    {
        get
        {
            // A null, empty or whitespace value gives the default path, which is not written back,
            // so any read may create a directory.
            string value = Get<string>();
            value = string.IsNullOrWhiteSpace(value) ? defaultPath : value;

            CreatePathIfNotExists(value);
            return value;
        }
        set => Set(value);
    }

    private void CreatePathIfNotExists(string path)
    {
        if (!Directory.Exists(path))
        {
            DirectoryInfo directoryInfo = Directory.CreateDirectory(path);
            logger.Information("Created directory: {Directory}", directoryInfo.FullName);
        }
    }

    public MetadataOptions MetadataOptions
    {
        get => Get<MetadataOptions?>() ?? MetadataOptions.Both;
        set => Set(value);
    }
    public FileNamingPolicy TraceFileNamingPolicy
    {
        get => Get<FileNamingPolicy?>() ?? FileNamingPolicy.Incremental;
        set => Set(value);
    }
}
