/*
 * Defines where an application keeps its settings, help, icon and logs, and its name and version.
 * By default the name and version come from the entry assembly. Derived classes must supply
 * DeploymentUrl and may override any other property. The log directory and file are worked out
 * once, in the constructor, so one instance keeps a single log file name for its whole life. Path
 * properties are rebuilt on each read from PathsAndNames.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Oblafen.Applications
{
    /// <summary>
    /// Abstract base class that stores <see cref="IApplicationInfo"/> about application.
    /// </summary>
    public abstract class AppInfoBase
    {
        /// <summary>
        /// Combined with PathsAndNames.DefaultSettingsDirectory, which is the application's base
        /// directory.
        /// </summary>
        private const string defaultSettingsFileName = "DefaultSettings.json";

        /// <summary>
        /// Combined with the per-user application data folder from
        /// PathsAndNames.UserSettingsDirectory.
        /// </summary>
        private const string settingsFileName = "Settings.json";

        private readonly DirectoryInfo logDirectory;

        private readonly FileInfo logFile;

        private readonly string logFileName;

        /// <inheritdoc/>
        public virtual string DefaultSettingsPath => Path.Combine(PathsAndNames.DefaultSettingsDirectory, defaultSettingsFileName);

        /// <summary>
        /// Gets the name of deployment folder.
        /// </summary>
        public virtual string DeploymentFolderName { get; } = PathsAndNames.AssemblyName.Name ?? "UnknownApplication";

        /// <inheritdoc/>
        public abstract string DeploymentUrl { get; }

        /// <inheritdoc/>
        public virtual string HelpPath => AppDomain.CurrentDomain.BaseDirectory + "/Assets/Help";

        /// <inheritdoc/>
        public virtual DirectoryInfo LogDirectoryPath => logDirectory;

        /// <inheritdoc/>
        public virtual FileInfo LogFilePath => logFile;

        /// <inheritdoc/>
        public virtual BitmapImage Logo
        {
            get
            {
                // Any load failure, such as a missing file or a bad URI, becomes an
                // InvalidOperationException, so callers see one exception type.
                try
                {
                    return new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/Assets/icon.png"));
                }
                catch (Exception)
                {
                    throw new InvalidOperationException("Icon named \"icon.png\" must be in folder Assets.");
                }
            }
        }

        /// <inheritdoc/>
        public virtual string Name { get; } = PathsAndNames.AssemblyName.Name ?? "Unknown App";

        /// <inheritdoc/>
        public virtual string UserSettingsPath => Path.Combine(PathsAndNames.UserSettingsDirectory, settingsFileName);

        /// <inheritdoc/>
        public virtual string Version { get; } = PathsAndNames.AssemblyName.Version?.ToString() ?? "0.0.0.0";

        protected AppInfoBase()
        {
            // Quoting the dashes keeps them as literal characters, giving a name like
            // LOG-yyyy-MM-dd-HH-mm-ss.txt, one per second of construction time.
            logFileName = $"LOG-{DateTime.Now:yyyy'-'MM'-'dd'-'HH'-'mm'-'ss}.txt";
            // Uses Name, which its initializer has already set, so the logs go under
            // LocalApplicationData\<Name>\Logs.
            logDirectory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Name + "\\Logs\\"));
            logFile = new FileInfo(Path.Combine(logDirectory.FullName, logFileName));
        }
    }
}
