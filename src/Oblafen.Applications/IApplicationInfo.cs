using System.IO;
using System.Windows.Media.Imaging;

namespace Oblafen.Applications
{
    /// <summary>
    /// Contains basic static properties about application.
    /// </summary>
    public interface IApplicationInfo
    {
        /// <summary>
        /// Gets the path, where Default settings is stored.
        /// </summary>
        string DefaultSettingsPath { get; }

        /// <summary>
        /// Gets the name of deployment folder.
        /// </summary>
        string DeploymentFolderName { get; }

        /// <summary>
        /// Gets the URL for deployment.
        /// </summary>
        string DeploymentUrl { get; }

        /// <summary>
        /// Gets the path of help files.
        /// </summary>
        string HelpPath { get; }

        /// <summary>
        /// Gets the <see cref="BitmapImage"/> of application icon.
        /// </summary>
        BitmapImage Logo { get; }

        /// <summary>
        /// Gets the Name of application.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the path, where Settings are stored.
        /// </summary>
        string UserSettingsPath { get; }

        /// <summary>
        /// Gets the current Version of application.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Gets the directory log file is created in.
        /// </summary>
        DirectoryInfo LogDirectoryPath { get; }

        /// <summary>
        /// Gets the path where log file is created.
        /// </summary>
        FileInfo LogFilePath { get; }
    }
}
