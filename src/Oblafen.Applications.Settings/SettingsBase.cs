/*
 * Base for settings classes whose properties read and write the settings service under their own
 * member name through CallerMemberName.
 */
using System.Runtime.CompilerServices;

using Oblafen.Log;
using Oblafen.ViewModels;

namespace Oblafen.Applications.Settings;

public abstract class SettingsBase : ViewModelBase
{
	protected readonly ILogger logger;
	private readonly ISettingsService settingsService;

	protected SettingsBase(ISettingsService settingsService)
	{
		this.settingsService = settingsService;
		this.logger = LoggerFactory.GetLogger(GetType());
	}

	protected TValue Get<TValue>([CallerMemberName] string name = "")
	{
		return settingsService.Get<TValue>(name);
	}

	protected TValue GetVolatile<TValue>([CallerMemberName] string key = "")
	{
		return settingsService.GetVolatile<TValue>(key);
	}

	/// <summary>
	/// Stores the value, raises change notification, then saves the whole section, so every
	/// persistent set writes the file. SetVolatile below only stores and notifies.
	/// </summary>
	protected void Set<TValue>(TValue value, [CallerMemberName] string name = "")
	{
		settingsService.Set(value, name);
		OnPropertyChanged(name);
		settingsService.Save();
	}

	protected void SetVolatile<TValue>(TValue value, [CallerMemberName] string key = "") 
	{
		settingsService.SetVolatile(value, key);
		OnPropertyChanged(key);
	}
}
