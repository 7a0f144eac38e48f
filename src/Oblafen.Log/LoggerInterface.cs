using System.Runtime.CompilerServices;

namespace Oblafen.Log
{
    /// <summary>
    /// 日志组件的接口。可以继承这个接口来输出特定目标。
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a critical error
        /// </summary>
        void Critical(string message, params object[] args);

        void Debug(string message, params object[] args);
        void Error(string message, params object[] args);
        void Information(string message, params object[] args);
        void Trace(string message, params object[] args);
        void Warning(string message, params object[] args);
    }

    /// <summary>
    /// A logger whose module name comes from <typeparamref name="T"/>.
    /// </summary>
    public interface ILogger<T> : ILogger
    {
    }

    /// <summary>
    /// Receives every message that passed the factory's level filter; formatting is left to the
    /// implementation.
    /// </summary>
    public interface ILoggerEngine
    {
        void Log(Level level, string module, string message, object[] args);
    }

    /// <summary>
    /// Filters compare numerically: a message passes when its level is at least the threshold.
    /// </summary>
    public enum Level
    {
        Trace = 0,
        Debug = 1,
        Information = 2,
        Warning = 3,
        Error = 4,
        Critical = 5,
    }
}
