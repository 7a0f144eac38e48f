using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace Oblafen.Log
{
    /// <summary>
    /// Global logger engine management
    /// </summary>
    public static class LoggerFactory
    {
        private static readonly List<ILoggerEngine> loggers = [];

        /// <summary>
        /// Keyed by exact module name, such as the type's full name from GetLogger.
        /// </summary>
        private static readonly Dictionary<string, Level> moduleSpecificLevels = [];

        /// <summary>
        /// Log level for logs without specified modules.
        /// By default, log level starts from <see cref="Level.Information"/>.
        /// </summary>
        public static Level GlobalThreshold { get; set; } = Level.Information;

        public static void AddLogger(ILoggerEngine logger)
        {
            lock (loggers) loggers.Add(logger);
        }

        public static void RemoveLogger(ILoggerEngine logger)
        {
            lock (loggers) loggers.Remove(logger);
        }

        /// <summary>
        /// Add common devices to transport log messages.
        /// </summary>
        public static void ConfigureBasicLoggers()
        {
            // debug output, shows in Visual Studio's output panel.
            if (Debugger.IsAttached)
            {
                AddLogger(new DebugLogger());
            }
            AddLogger(new ConsoleLogger()); 
        }

        /// <summary>
        /// Hands the caller the live dictionary, so entries can be added or removed directly.
        /// </summary>
        public static void ConfigureFilters(Action<IDictionary<string, Level>> modules) => modules(moduleSpecificLevels);

        /// <summary>
        /// Load a <see cref="ILogger"/> instance that with a unique module name, resolved from type name as <typeparamref name="TModule"/>.<seealso cref="Type.FullName"/>
        /// </summary>
        public static ILogger GetLogger<TModule>() => new LoggerProxy(typeof(TModule).FullName ?? typeof(TModule).Name);

        /// <summary>
        /// Create a <see cref="ILogger"/> instance that with a unique module name, resolved from <see cref="Type"/> parameter as <paramref name="module"/>.<seealso cref="Type.FullName"/>
        /// </summary>
        public static ILogger GetLogger(Type module) => new LoggerProxy(module.FullName ?? module.Name);

        public static ILogger GetLogger(string module) => new LoggerProxy(module);

        internal static void Log(Level level, string module, string message, object[] args)
        {
            // A module with its own entry is judged only by that level, e.g. an entry of Debug
            // lets Debug through even when the global threshold is Warning.
            if (moduleSpecificLevels.TryGetValue(module, out var threshold))
            {
                if (level < threshold)
                {
                    return;
                }
            }
            // use global threshold as fallback.
            else if (level < GlobalThreshold)
            {
                return;
            }
            // Engines run synchronously on the caller's thread; an exception from one stops
            // delivery to the rest. They run from a copy taken under the lock, so engines may be
            // added or removed meanwhile.
            ILoggerEngine[] engines;
            lock (loggers) engines = [.. loggers];
            foreach (var logger in engines)
            {
                logger.Log(level, module, message, args);
            }
        }
    }
}
