using Oblafen.Applications.Log;
using Oblafen.Applications.Settings;
using Oblafen.Log;
using Oblafen.Log.Windows;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class LogViewTests : DeviceTestKit
{
    /// <summary>
    /// Values live only in memory. Load and Save do nothing, and an absent key reads as the type's
    /// default.
    /// </summary>
    private sealed class MemorySettings : ISettingsService<LogViewModel>
    {
        private readonly Dictionary<string, object?> values = [];
        public string AppSettingPath => string.Empty;
        public TValue Get<TValue>(string key = "") => values.TryGetValue(key, out object? value) ? (TValue)value! : default!;
        public TValue GetVolatile<TValue>(string key = "") => Get<TValue>(key);
        public void Load() { }
        public void Save() { }
        public void Set<TValue>(TValue value, string key = "") => values[key] = value;
        public void SetVolatile<TValue>(TValue value, string key = "") => Set(value, key);
    }

    [Fact]
    public void QueueReceivesOnlyEntriesAtOrAboveTheChosenLevel()
    {
        // A capacity of 10 exceeds the entries logged, so no entry is dropped for room.
        var queue = new WpfQueueLogger(10);
        var settings = new MemorySettings();
        settings.Set<Level?>(Level.Warning, nameof(LogViewModel.DisplayLogLevel));
        ILogger logger = LoggerFactory.GetLogger("LogViewTests");
        Level oldGlobal = LoggerFactory.GlobalThreshold;
        // Information is the global threshold. The stored Warning level must still filter "info"
        // out of the queue.
        LoggerFactory.GlobalThreshold = Level.Information;
        LoggerFactory.AddLogger(queue);
        try
        {
            // The stored level applies when the view model is built.
            var view = new LogViewModel(queue, settings);
            logger.Information("info");
            logger.Error("error");
            // A level below the global threshold still reaches the queue.
            view.DisplayLogLevel = Level.Debug;
            // Trace is below Debug, so even the lowered view level keeps it out.
            logger.Trace("trace");
            logger.Debug("debug");
        }
        finally
        {
            // LoggerFactory is static, so the logger and threshold are put back even when the test
            // fails.
            LoggerFactory.RemoveLogger(queue);
            LoggerFactory.GlobalThreshold = oldGlobal;
        }
        Assert.Equal(["error", "debug"], queue.Select(e => e.Message));
    }

    [Fact]
    public void ARaisedLevelHidesTheLowerEntriesShownAndIsReadBackByTheNextView()
    {
        var queue = new WpfQueueLogger(10);
        queue.Log(Level.Information, "Module", "info", "");
        queue.Log(Level.Error, "Module", "error", "");

        // Raising the level removes the "info" entry already in the queue, not just later ones.
        Settings<LogViewModel>(s => new(queue, s)).DisplayLogLevel = Level.Warning;

        Assert.Equal(["error"], queue.Select(e => e.Message));
        // A new view built on the same settings reads the stored level back.
        Assert.Equal(Level.Warning, Settings<LogViewModel>(s => new(queue, s)).DisplayLogLevel);
    }
}
