/*
 * Keeps user settings as a key-to-SettingValue dictionary backed by a JSON file. Alongside it sit
 * a default set loaded from a second JSON file and a volatile in-memory set that is never written.
 * Construction calls Load, which reads the defaults first and then the user file, falling back to
 * a saved copy of the defaults when the user file cannot be read. Get and Set, whose key defaults
 * to the caller's member name, go through GetCore and SetCore, and reading a missing key copies a
 * matching default into the store being read. Save and Dispose write only the persisted store.
 */
using Oblafen.Applications.Files;
using Oblafen.Applications.Json;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;


namespace Oblafen.Applications.Settings;


/// <summary>
/// Local file holding user setings.
/// </summary>
public sealed class SettingsService : ISettingsService
{
    #region Fields ----------------------

    private readonly IApplicationInfo appInfo;
    private readonly ILogger logger = LoggerFactory.GetLogger<SettingsService>();
    private readonly IJsonService jsonService;

    private readonly ITracing tracer = TracingFactory.GetTracer<JsonSettingService>();
    #endregion



    #region Constructors ----------------

    /// <summary>
    /// Do not use in application.
    /// Debugging purpose only.
    /// </summary>
    public SettingsService() : this(new DummyAppInfo(), new JsonService())
    {
        // Runs after the chained constructor, so settings are already loaded before this warning
        // is logged.
        logger.Warning("Debug mode: using default constructor.");
    }

    #endregion



    #region Properties ------------------

    /// <summary>
    /// Full path to user settings file.
    /// </summary>
    public string AppSettingPath => appInfo.UserSettingsPath;

    #endregion



    #region Fields ----------------------

    /// <summary>
    /// Dictionary to hold volatile settings
    /// </summary>
    private readonly Dictionary<string, SettingValue> volatileSettingsStorage = [];

    /// <summary>
    /// Replaced wholesale by LoadDefaults and consulted by GetCore only when a key is absent from
    /// the store being read.
    /// </summary>
    private Dictionary<string, SettingValue> defaultSettingsStorage = [];

    /// <summary>
    /// The only store Save writes; Load replaces it with the user file contents or with a copy of
    /// the defaults.
    /// </summary>
    private Dictionary<string, SettingValue> settingsStorage = [];
    #endregion


    public SettingsService(IApplicationInfo infoService, IJsonService jsonService)
    {
        using IDisposable? trace = tracer.Start();

        appInfo = infoService;
        this.jsonService = jsonService;

        // Must follow the two assignments, since Load reads the paths and the JSON service through
        // them.
        Load();
    }


    #region Methods ---------------------




    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public void Dispose()
    {
        using IDisposable? trace = tracer.Start();
        // Only the persisted store is written; volatile values are dropped with the instance.
        Save();
    }


    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public T? Get<T>([CallerMemberName] string key = "")
    {
        // Through CallerMemberName, a call from a property getter named Theme reads the key
        // "Theme"; an explicit empty key yields default without any lookup.
        return !string.IsNullOrEmpty(key) ? GetCore<T?>(settingsStorage, key) : default(T?);
    }




    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public T? GetVolatile<T>([CallerMemberName] string key = "")
    {
        // Misses fall back to the defaults here as well, and a copied default then lives only in
        // the volatile store, so it is never saved.
        return !string.IsNullOrEmpty(key) ? GetCore<T?>(volatileSettingsStorage, key) : default(T?);
    }




    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public void Load()
    {
        using IDisposable? trace = tracer.Start();

        // Runs outside the try, so a failure reading the defaults file escapes Load, and the
        // constructor, as an exception.
        LoadDefaults();

        try
        {
            settingsStorage = jsonService.LoadJson<Dictionary<string, SettingValue>>(appInfo.UserSettingsPath);

            logger.Information($"Loaded settings from '{appInfo.UserSettingsPath}'");

            return;
        }

        catch (Exception ex)
        {
            logger.Error($"Failed to load settings. Exception: {ex.Message}", ex.Message);

            // The defaults loaded above become the user store, so the service still works when the
            // user file is absent or unreadable.
            InitializeDefaultSettings();
        }

    }




    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public void Save()
    {
        using IDisposable? trace = tracer.Start();

        try
        {
            jsonService.SaveJson(settingsStorage, appInfo.UserSettingsPath);
        }

        catch (Exception ex)
        {
            // Errors are logged and swallowed, so callers such as Dispose never see a failed
            // write.
            logger.Error($"Failed to save settings. Exception: {ex.Message}");
        }

    }





    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public void Set<T>(T value, [CallerMemberName] string key = "")
    {
        if (string.IsNullOrEmpty(key))
        { return; }

        SetCore(settingsStorage, key, value);
    }







    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public void SetVolatile<T>(T value, [CallerMemberName] string key = "")
    {
        if (string.IsNullOrEmpty(key))
        { return; }

        SetCore(volatileSettingsStorage, key, value);
    }



    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    private static void SetCore<T>(Dictionary<string, SettingValue> settings, string key, T value)
    {
        // The type name comes from the static T, so Set<object>(5) records System.Object, not
        // System.Int32.
        string valueType = typeof(T).FullName
            ?? throw new ArgumentException("Unable to set type that's full name is set to null.");

        if (value is null)
        {
            throw new ArgumentNullException($"Setting value {value} cannot be null.");
        }
        if (settings.ContainsKey(key))
        {
            settings[key] = new SettingValue(valueType, value);
        }
        else
        {
            settings.Add(key, new SettingValue(valueType, value));
        }
    }



    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    private T? GetCore<T>(Dictionary<string, SettingValue> settings, [CallerMemberName] string key = "")
    {
        if (settings.TryGetValue(key, out var value))
        {
            try
            {
                // A stored value of another type throws here; the error is logged and the method
                // returns default without consulting the defaults.
                return (T?)value.Value;
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to get setting '{key}'. Exception: {ex.Message}");
            }
        }
        else if (defaultSettingsStorage.TryGetValue(key, out var defaultValue) && defaultValue.Value is T typedDefault)
        {
            // The default is copied into this store on first read, so a later Save writes it to
            // the user file. The stored type name comes from T; a default of another type falls
            // through to return default.
            SetCore(settings, key, typedDefault);

            return typedDefault;
        }

        return default;
    }






    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    private void InitializeDefaultSettings()
    {
        using var trace = tracer.Start();

        // Builds a new dictionary, so later Set calls add or replace keys here without touching
        // defaultSettingsStorage.
        settingsStorage = new Dictionary<string, SettingValue>(defaultSettingsStorage);

        // Writes the defaults to the user path so that the next Load finds a file to read.
        Save();

    }








    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    private void LoadDefaults()
    {
        using var trace = tracer.Start();

        // Reads from DefaultSettingsPath, which is separate from the user settings path.
        defaultSettingsStorage = jsonService.LoadJson<Dictionary<string, SettingValue>>(appInfo.DefaultSettingsPath);
    }


    #endregion
}
