using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace Oblafen.Log.Windows
{
    /// <summary>
    /// The queue of the newest log entries shown by the log view. Its change notice is raised on
    /// the UI thread, and a <see cref="MessageBoxException"/> as the first argument is also shown
    /// to the user in a message box.
    /// </summary>
    public sealed class WpfQueueLogger : QueueLogger, INotifyCollectionChanged
    {
        private Level minimumLevel;

        public WpfQueueLogger(int capacity) : base(capacity)
        {
            base.CollectionChanged += (sender, e) =>
            {
                // WPF is touched only once a view listens, so logging works without it.
                if (CollectionChanged is not null)
                {
                    RaiseOnDispatcher();
                }
            };
        }

        /// <summary>
        /// Raised as Reset, because the queue drops its oldest entries without a notice.
        /// </summary>
        public new event NotifyCollectionChangedEventHandler? CollectionChanged;

        /// <summary>
        /// Entries below this level are neither queued nor listed (the message box still shows);
        /// set by the log view. A raised level also hides the entries queued before.
        /// </summary>
        public Level MinimumLevel
        {
            get => minimumLevel;
            set
            {
                minimumLevel = value;
                if (CollectionChanged is not null)
                {
                    RaiseOnDispatcher();
                }
            }
        }

        public override IEnumerator<LogEntry> GetEnumerator()
        {
            List<LogEntry> shown = [];
            using var entries = base.GetEnumerator();
            while (entries.MoveNext())
            {
                if (entries.Current.Level >= MinimumLevel)
                {
                    shown.Add(entries.Current);
                }
            }
            return shown.GetEnumerator();
        }

        public void Log(Level level, string module, string message, string arg) => Log(level, module, message, [arg]);

        public override void Log(Level level, string module, string message, object[] args)
        {
            if (level >= MinimumLevel)
                base.Log(level, module, message, args);
            if (args.Length >= 1 && args[0] is MessageBoxException exception)
            {
                exception.Show(level, message.TryFormat(args));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseOnDispatcher()
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher is null || dispatcher.CheckAccess())
            {
                RaiseReset();
            }
            else
            {
                // Not awaited: the logging thread holds the queue's lock here.
                dispatcher.InvokeAsync(RaiseReset);
            }
        }

        private void RaiseReset() => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
