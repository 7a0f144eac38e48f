/*
 * Holds one settings section in memory, keyed by the full name of TSetting. It keeps three stores:
 * one loaded from the user settings file, defaults loaded from the default settings file, and a
 * volatile store that is never saved. Load reads the defaults first, then the user section; if the
 * user load fails, the defaults are copied in and saved. Get copies a matching default into the
 * live store on first read. Set changes only memory, and Save writes the live store as the whole
 * section.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Oblafen.Log;
using Oblafen.Telemetry.Tracing;

namespace Oblafen.Applications.Settings;

public sealed class SettingsService<TSetting> : ISettingsService<TSetting> where TSetting : class
{
	/// <summary>
	/// The parameterless path uses DummyAppInfo and a new JsonSettingService, then logs a warning.
	/// </summary>
	public SettingsService() : this(new DummyAppInfo(), new JsonSettingService())
	{
		logger.Warning("Debug mode: using default constructor.");
    }
	public string AppSettingPath { get => appInfo.UserSettingsPath; }

	private readonly ILogger logger = LoggerFactory.GetLogger<SettingsService<TSetting>>();
	private readonly ITracing tracer = TracingFactory.GetTracer<SettingsService<TSetting>>();
	private readonly Dictionary<string, SettingValue> volatileSettingsStorage = new Dictionary<string, SettingValue>();

	private readonly IApplicationInfo appInfo;
	private readonly IJsonSettingService jsonService;
	private Dictionary<string, SettingValue> defaultSettingsStorage = new Dictionary<string, SettingValue>();

	private Dictionary<string, SettingValue> settingsStorage = new Dictionary<string, SettingValue>();

	public SettingsService(IApplicationInfo infoService, IJsonSettingService jsonService)
	{
		using var span = tracer.Start();
		appInfo = infoService;
		this.jsonService = jsonService;

		// Construction reads both settings files, so a resolved instance is ready to use.
		Load();
	}

	/// <summary>
	/// Not part of ISettingsService, so it is only reached through the concrete type.
	/// </summary>
	public void Dispose()
	{
		using var span = tracer.Start();
		Save();
	}

	#region Public

	public TValue Get<TValue>([CallerMemberName] string key = "")
	{
		// An empty key returns the type's default without touching either store.
		if (string.IsNullOrEmpty(key))
		{
			return default;
		}

		return GetCore<TValue>(settingsStorage, key);
	}

	public TValue GetVolatile<TValue>([CallerMemberName] string key = "")
	{
		if (string.IsNullOrEmpty(key))
		{
			return default;
		}

		return GetCore<TValue>(volatileSettingsStorage, key);
	}

	public void Load()
	{
		using var span = tracer.Start();
		// Defaults are loaded first so the fallback below can copy them. An error reading the
		// default file is not caught here and leaves Load.
		LoadDefaults();
		try
		{
			// For RestoreBounds the key is Oblafen.Applications.Settings.RestoreBounds.
			var sectionKey = typeof(TSetting).FullName ?? typeof(TSetting).Name;
			settingsStorage = jsonService.LoadSettingSection(appInfo.UserSettingsPath, sectionKey);
			logger.Information($"Loaded settings {typeof(TSetting).Name} from '{appInfo.UserSettingsPath}'");
		}
		catch (Exception e)
		{
			logger.Error("Failed to load settings. Exception: " + e.Message, e.Message);
			// The section starts from the defaults. A missing user file is written with them; an
			// unreadable one fails that save and is kept as it is.
			InitializeDefaultSettings();
		}
	}

	public void Save()
	{
		using var span = tracer.Start();

		try
		{
			var sectionKey = typeof(TSetting).FullName ?? typeof(TSetting).Name;
			// Failures are logged and swallowed, so callers such as SettingsBase.Set are not told
			// when the file was not written.
			jsonService.SaveSettingSection(appInfo.UserSettingsPath, sectionKey, settingsStorage);
		}
		catch (Exception e)
		{
			logger.Error("Failed to load settings, starting from default. Exception: " + e.Message);
			return;
		}
	}

	public void Set<TValue>(TValue value, [CallerMemberName] string key = "")
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		SetCore<TValue>(settingsStorage, key, value);
	}

	public void SetVolatile<TValue>(TValue value, [CallerMemberName] string key = "")
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		SetCore<TValue>(volatileSettingsStorage, key, value);
	}

	#endregion Public

	#region Private

	private static void SetCore<TValue>(Dictionary<string, SettingValue> settings, string key, TValue value)
	{
		string itemTypename = typeof(TValue).FullName ?? throw new ArgumentException("Unable to set type that's full name is set to null.");
		// A null value is rejected with ArgumentNullException before anything is stored.
		_ = value ?? throw new ArgumentNullException($"Setting value {value} cannot be null.");
		if (settings.ContainsKey(key))
		{
			settings[key] = new SettingValue(itemTypename, value);
		}
		else
		{
			settings.Add(key, new SettingValue(itemTypename, value));
		}
	}

	private TValue GetCore<TValue>(Dictionary<string, SettingValue> settings, [CallerMemberName] string key = "")
	{
		if (settings.TryGetValue(key, out var settingValue))
		{
			try
			{
				// A stored value of another type makes the cast throw. That is logged and the
				// method returns default, for example 0 for int.
				return (TValue)settingValue.Value;
			}
			catch (Exception e)
			{
				logger.Error("Failed to get setting '" + key + "'. Exception: " + e.Message);
			}
		}
		else if (defaultSettingsStorage.TryGetValue(key, out var defaultSetting) && defaultSetting.Value is TValue defaultValue)
		{
			// Copies the default into the live store, so the next Save writes it out. A default of
			// another type falls through to return default.
			SetCore<TValue>(settings, key, defaultValue);
			return defaultValue;
		}

		return default!;
	}

	private void InitializeDefaultSettings()
	{
		using var span = tracer.Start();

		// A new dictionary built from the defaults, so adding or replacing keys later leaves
		// defaultSettingsStorage unchanged.
		settingsStorage = new Dictionary<string, SettingValue>(defaultSettingsStorage);
		Save();
	}

	private void LoadDefaults()
	{
		using var span = tracer.Start();
		var sectionKey = typeof(TSetting).FullName ?? typeof(TSetting).Name;
		defaultSettingsStorage = jsonService.LoadSettingSection(appInfo.DefaultSettingsPath, sectionKey);

	}
	#endregion Private
}
