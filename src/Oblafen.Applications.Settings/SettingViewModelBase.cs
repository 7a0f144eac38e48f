/*
 * Base view model for a settings screen, offering commands that open the configuration folder, the
 * log folder and the current log file in external programs. The configuration folder is fixed at
 * construction as the directory of the user settings file. The log paths are read from the
 * application info each time they are used.
 */
using System.Diagnostics;
using System.IO;

using Oblafen.Applications.ViewModels;
using Oblafen.Log;
using Oblafen.ViewModels;

namespace Oblafen.Applications.Settings;

public abstract class SettingViewModelBase : DisposableViewModelBase, IAutoConfigurable
{
	public string AppCurrentLogPath => applicationInfo.LogFilePath.FullName;
	public string AppLogPath => applicationInfo.LogDirectoryPath.FullName;
	public string AppConfigPath { get; private set; } = string.Empty;
	protected readonly IApplicationInfo applicationInfo;
	protected readonly ILogger logger;

	/// <summary>
	/// Each get returns a new RelayCommand whose can-execute check always returns true.
	/// </summary>
	public System.Windows.Input.ICommand OpenAppConfig
	{
		get
		{
			return new RelayCommand(obj =>
			{
				ProcessStartInfo psi = new ProcessStartInfo
				{
					FileName = "explorer.exe",
					Arguments = AppConfigPath,
					UseShellExecute = true
				};
				// Any returned process handle is disposed at once, so the opened program is not
				// tracked.
				Process.Start(psi)?.Dispose();
				logger.Trace("Open AppConfigPath: " + AppConfigPath);
			}, obj => true);
		}
	}

	public System.Windows.Input.ICommand OpenAppCurrentLog
	{
		get
		{
			return new RelayCommand(obj =>
			{
				if (File.Exists(AppCurrentLogPath))
				{
					Process? result;
					try
					{
						// First tries to open the log with the command "code". If that start
						// throws Win32Exception or returns no process, Explorer opens the file
						// instead.
						result = Process.Start(new ProcessStartInfo { FileName = "code", Arguments = "\"" + AppCurrentLogPath + "\"", UseShellExecute = true });
					}
					catch (System.ComponentModel.Win32Exception)
					{
						result = null;
					}
					if (result is null)
					{
						Process.Start(new ProcessStartInfo { FileName = "explorer.exe", Arguments = "\"" + AppCurrentLogPath + "\"", UseShellExecute = true })?.Dispose();
					}
					result?.Dispose();

					logger.Trace("Open AppCurrentLogPath: " + AppCurrentLogPath);
				}
				else
				{
					System.Windows.MessageBox.Show($"Log file '{AppCurrentLogPath}' not found.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
					logger.Error("Log file '" + AppCurrentLogPath + "' not found.");
				}

			}, obj => true);
		}
	}

	public System.Windows.Input.ICommand OpenAppLog
	{
		get
		{
			return new RelayCommand(obj =>
			{
				ProcessStartInfo psi = new ProcessStartInfo
				{
					FileName = "explorer.exe",
					Arguments = AppLogPath,
					UseShellExecute = true
				};
				Process.Start(psi)?.Dispose();
				logger.Trace("Open AppLogPath: " + AppLogPath);
			}, obj => true);
		}
	}

	protected SettingViewModelBase(IApplicationInfo applicationInfo, ISettingsService settingsService)
	{
		this.applicationInfo = applicationInfo;
		// A null directory, as for a root path, becomes an empty string.
		AppConfigPath = Path.GetDirectoryName(settingsService.AppSettingPath) ?? string.Empty;

		logger = LoggerFactory.GetLogger(this.GetType());
	}
}
