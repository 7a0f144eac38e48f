/*
 * Backs the settings page. It exposes the injected settings objects, enum value lists for pickers,
 * and commands to add or remove baud rates, export or import the configuration folder as a zip
 * archive, and pick the trace folder. Baud rate edits are allowed only while no device is
 * connected; a device status subscription raises SettingsEnabled changes so bindings re-read it.
 * Import ends by shutting down, extracting the archive on exit and restarting.
 */
using ComGuruTerminal.Devices;
using Oblafen.Applications;
using Oblafen.Applications.ControlObjects;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Settings;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.UI.Prompts;
using Oblafen.Files;
using Oblafen.Log;
using Oblafen.Log.Toast;
using Oblafen.Strings;
using System.Windows.Input;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace ComGuruTerminal.Settings;

public sealed class SettingViewModel : SettingViewModelBase
{
    private readonly Lazy<ICommand> addValue;
    private readonly Lazy<ICommand> exportApplicationSettings;
    private readonly Lazy<ICommand> importApplicationSettings;
    private readonly Lazy<ICommand> removeValue;
    private readonly Lazy<ICommand> selectTracePath;
    /// <summary>
    /// Used only to read IsConnected for SettingsEnabled.
    /// </summary>
    private readonly IDeviceManager deviceManager;

    public static IEnumerable<DataFormat> DataFormatList => Enum.GetValues<DataFormat>();
    public static IEnumerable<MetadataOptions> MetadataOptionsList => Enum.GetValues<MetadataOptions>();
    public static IEnumerable<SortOrder> SortOrderList => Enum.GetValues<SortOrder>();
    /// <summary>
    /// Skip(1) drops the enum's lowest value, because Enum.GetValues returns the values sorted by
    /// their numeric value.
    /// </summary>
    public static IEnumerable<FileNamingPolicy> TraceFileNamingPolicies => Enum.GetValues<FileNamingPolicy>()
                                                                               .Skip(1);
    public static IEnumerable<UnprintableCharacterView> UnprintableCharRepresentationList => Enum.GetValues<UnprintableCharacterView>();

    public ICommand AddValue => addValue.Value;

    private void AddValueImplementation()
    {
        // A confirmed rate is appended without a duplicate check, so the same rate can appear
        // twice.
        AddBaudRateInputBox inputBox = new();

        if (inputBox.ShowDialog() == true)
        {
            // A new list through the setter is saved and notifies the page bound to it.
            Settings.BaudRates = [.. Settings.BaudRates, inputBox.BaudRate];
        }

        // nameof yields just BaudRates, so this notice is raised on this view model, and it is
        // raised after a cancelled dialog too.
        OnPropertyChanged(nameof(Settings.BaudRates));
    }

    public FileExportSettings FileExportSettings { get; init; }
    public MainViewSettings MainViewSettings { get; init; }
    public TerminalViewSettings MessageViewSettings { get; init; }

    public ICommand ExportApplicationSettings => exportApplicationSettings.Value;

    /// <summary>
    /// Writes the whole configuration folder into one zip archive at the chosen path. A cancelled
    /// dialog or a blank name does nothing, and any failure, such as a missing folder, ends in an
    /// error toast.
    /// </summary>
    private void ExportApplicationSettingsImplementation()
    {
        using SaveFileDialog saveFileDialog = new()
        {
            Filter = $"ComGuru Terminal Settings (*.comgts)|*.comgts",
            Title = "Export Application Settings",
            OverwritePrompt = true,
            AddExtension = true,
            DefaultExt = ".comgts",
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
        };

        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(saveFileDialog.FileName))
        {
            try
            {
                // The dialog has asked before an existing file is overwritten, and the archive
                // cannot be created over one.
                System.IO.File.Delete(saveFileDialog.FileName);
                // With includeBaseDirectory true, the folder's own name becomes the archive's root
                // entry; a folder named Config gives entries under Config/, which import relies
                // on.
                System.IO.Compression.ZipFile.CreateFromDirectory(Settings.AppConfigPath,
                                                                  saveFileDialog.FileName,
                                                                  System.IO.Compression.CompressionLevel.Optimal,
                                                                  true);
            }
            catch (Exception ex)
            {
                logger.ToastError("Export failed.",
                                "Error exporting application settings: " + ex.Message);
            }
        }
    }

    public ICommand ImportApplicationSettings => importApplicationSettings.Value;

    /// <summary>
    /// Opens the archive once to prove it can be read, registers an Exit handler that extracts it
    /// and restarts the application, then shuts down. A cancelled dialog or a declined prompt
    /// returns without changes.
    /// </summary>
    private void ImportApplicationSettingsImplementation()
    {
        using OpenFileDialog openFileDialog = new()
        {
            Filter = $"ComGuru Terminal Settings (*.comgts)|*.comgts",
            Title = "Import Application Settings",
            Multiselect = false,
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
        };

        if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
        {
            try
            {
                // The confirmation is asked only when the folder already holds entries. Import goes
                // on only when the answer is Yes; No and a cancelled prompt abort it.
                if (System.IO.Directory.Exists(Settings.AppConfigPath) && System.IO.Directory.EnumerateFileSystemEntries(Settings.AppConfigPath).Any()
                    && (!Prompt.Buttons(out YesNo result, "Importing settings will overwrite existing settings. Application will be restarted after importing. Do you want to continue? ", "Confirm Import")
                        || result == YesNo.No))
                {
                    return;
                }

                // The archive holds the configuration folder itself (see export), so it is
                // extracted into that folder's parent. Existing files with the same names are
                // overwritten. Files that are not in the archive stay in place.
                string archive = openFileDialog.FileName;
                // The null-forgiving operator assumes AppConfigPath has a parent folder;
                // GetDirectoryName returns null for a root path.
                string parent = System.IO.Path.GetDirectoryName(Settings.AppConfigPath)!;
                // An archive that cannot be read is reported here, before the shutdown.
                System.IO.Compression.ZipFile.OpenRead(archive).Dispose();

                // This toast is shown before the extraction, which runs later in the Exit handler,
                // outside this try block.
                logger.ToastInfo("Setting import", "Application settings imported successfully. Appliactionrestarting.");

                // Shutdown runs first on the UI dispatcher. The collections save their files
                // when the services are disposed on exit, so the archive is extracted after that,
                // then Restart starts a new process.
                System.Windows.Application.Current.Exit += (_, _) =>
                {
                    System.IO.Compression.ZipFile.ExtractToDirectory(archive, parent, overwriteFiles: true);
                    System.Windows.Forms.Application.Restart();
                };
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    System.Windows.Application.Current.Shutdown();
                });
            }
            catch (Exception ex)
            {
                // Catches failures from the folder check, the prompt and the archive check, all of
                // which come before any file is written.
                logger.ToastError("Setting import", "Error importing application settings: " + ex.Message);
            }
        }
    }

    public ICommand RemoveValue => removeValue.Value;

    /// <summary>
    /// Copies the list and removes the first occurrence of SelectedValue; a value not in the list
    /// leaves the list unchanged, but it is still reassigned. Example: [9600, 115200] with 9600
    /// selected becomes [115200], and the command's predicate then fails because only one rate
    /// remains.
    /// </summary>
    private void RemoveValueImplementation()
    {
        int value = SelectedValue;
        List<int> rates = [.. Settings.BaudRates];
        rates.Remove(value);
        Settings.BaudRates = rates;
        OnPropertyChanged(nameof(Settings.BaudRates));
    }

    /// <summary>
    /// The rate that RemoveValue takes out; it stays 0 until set.
    /// </summary>
    public int SelectedValue { get; set; }

    public ICommand SelectTracePath => selectTracePath.Value;

    /// <summary>
    /// A cancelled dialog or blank selection keeps the stored folder. The change notice is raised
    /// either way, and reading the path back creates the folder if it is missing.
    /// </summary>
    private void SelectTracePathImplementation()
    {
        using FolderBrowserDialog folder = new();

        if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(folder.SelectedPath))
        {
            TracerSettings.LastTraceFolderPath = folder.SelectedPath;
        }

        OnPropertyChanged(nameof(TracerSettings.LastTraceFolderPath));
    }

    public ComGuruSettings Settings { get; init; }
    /// <summary>
    /// False while a device is connected; AddValue and RemoveValue test it in their can-execute
    /// predicates.
    /// </summary>
    public bool SettingsEnabled => !deviceManager.IsConnected;
    public TracerSettings TracerSettings { get; init; }
    public ObservableCollection<ContextMenuForViewModel> ContextCommands { get; } = [];

    public SettingViewModel(ComGuruSettings settings,
                            IDeviceManager deviceManager,
                            IApplicationInfo applicationInfo,
                            TerminalViewSettings messageViewSettings,
                            TracerSettings tracerSettings,
                            FileExportSettings fileExportSettings,
                            MainViewSettings mainViewSettings,
                            ISettingsService<SettingViewModel> settingsService) : base(applicationInfo, settingsService)
    {
        Settings = settings;

        this.deviceManager = deviceManager;
        MessageViewSettings = messageViewSettings;
        TracerSettings = tracerSettings;
        FileExportSettings = fileExportSettings;
        MainViewSettings = mainViewSettings;

        // Each status change raises a change notice for SettingsEnabled; the subscription is
        // passed to AddSubscription from the base class.
        AddSubscription(deviceManager.StatusChanged.Subscribe(DeviceManager_StatusChanged));

        addValue = LazyCommandFactory.Create(AddValueImplementation, _ => SettingsEnabled);
        exportApplicationSettings = LazyCommandFactory.Create(ExportApplicationSettingsImplementation, _ => true);
        importApplicationSettings = LazyCommandFactory.Create(ImportApplicationSettingsImplementation, _ => true);
        // RemoveValue also needs more than one rate, so the list cannot be emptied through this
        // command.
        removeValue = LazyCommandFactory.Create(RemoveValueImplementation, _ => SettingsEnabled && Settings.BaudRates.Count > 1);
        selectTracePath = LazyCommandFactory.Create(SelectTracePathImplementation);

        // Reading AddValue and RemoveValue here creates their commands, so the menu entries share
        // them; these lines must follow the assignments above.
        ContextCommands.Add(new("Add value", AddValue));
        ContextCommands.Add(new("Remove value", RemoveValue));
    }

    private void DeviceManager_StatusChanged(DeviceStatus e) => OnPropertyChanged(nameof(SettingsEnabled));
}
