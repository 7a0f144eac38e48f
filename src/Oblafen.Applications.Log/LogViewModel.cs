/*
 * Backs the log view: it exposes a queue logger and two settings, the displayed log level and the
 * vertical scroll offset. Reading the level comes from the settings service, with Information as
 * the fallback. Setting the level stores and saves it, then applies it to the queue logger's
 * minimum level and, when needed, to the global logger threshold. The parameterless constructor
 * fills a new queue logger with three sample entries and uses a settings service built on dummy
 * application info.
 */
using Oblafen.Applications.Settings;
using Oblafen.Log;
using Oblafen.Log.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Oblafen.Applications.Log
{
    public class LogViewModel : INotifyPropertyChanged
    {
        private readonly ISettingsService settingsService;

        public event PropertyChangedEventHandler? PropertyChanged;

        public Level DisplayLogLevel
        {
            // When nothing is stored for this key, Get returns null and the level falls back to
            // Information.
            get => settingsService.Get<Level?>(nameof(DisplayLogLevel)) ?? Level.Information;
            set
            {
                settingsService.Set(value, nameof(DisplayLogLevel));
                // Saved at once: the view model is made anew on each visit of the log view.
                settingsService.Save();
                ShowFrom(value);
                NotifyPropertyChanged(nameof(DisplayLogLevel));
            }
        }

        public double VerticalOffsetValue
        {
            get => settingsService.Get<double>(nameof(VerticalOffsetValue));
            set
            {
                settingsService.Set(value, nameof(VerticalOffsetValue));
                // Unlike DisplayLogLevel, the offset is only set here and not saved, so it
                // persists only if Save is called elsewhere.
                NotifyPropertyChanged(nameof(VerticalOffsetValue));
            }
        }

        public WpfQueueLogger WpfLogger { get; }

        public LogViewModel(WpfQueueLogger wpfLogger, ISettingsService<LogViewModel> settingsService)
        {
            WpfLogger = wpfLogger;

            this.settingsService = settingsService;
            // Applying the stored level at construction keeps the logger's filter in line with the
            // setting before the view reads any entries.
            ShowFrom(DisplayLogLevel);
        }

        public LogViewModel()
        {
            WpfLogger = new WpfQueueLogger(100);
            WpfLogger.Log(Level.Information, "Sample.Info", "Sample message", "test string for info");
            WpfLogger.Log(Level.Debug, "Sample.Debug", "Debugging", "test string for debug");
            WpfLogger.Log(Level.Error, "Sample.Error", "Sample error", "test string for error");

            // This constructor does not call ShowFrom, so the queue logger's minimum level and the
            // global threshold stay as they are.
            settingsService = new SettingsService<LogViewModel>(new DummyAppInfo(), new JsonSettingService());
        }

        public void NotifyPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The queue keeps entries at or above the level; the global threshold is lowered (never
        /// raised) so that such entries reach it.
        /// </summary>
        private void ShowFrom(Level level)
        {
            WpfLogger.MinimumLevel = level;
            // Lowering works one way only: choosing a higher level later leaves the global
            // threshold where it is, so other loggers keep their lower level.
            if (level < LoggerFactory.GlobalThreshold)
                LoggerFactory.GlobalThreshold = level;
        }
    }
}
