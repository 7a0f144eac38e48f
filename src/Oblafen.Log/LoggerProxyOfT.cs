/*
 * Works like LoggerProxy but takes its module name from T's full name, falling back to the plain
 * name when FullName is null, so it gives the same key as LoggerFactory.GetLogger<T>(). Because it
 * has a public parameterless constructor, it can be created directly without the factory.
 */
using System.Runtime.CompilerServices;

namespace Oblafen.Log
{
    public sealed class LoggerProxy<T> : ILogger<T>, ILogger
    {
        /// <summary>
        /// The name is computed for each instance; for a type Bar in namespace Foo it is "Foo.Bar".
        /// </summary>
        private readonly string module = typeof(T).FullName ?? typeof(T).Name;

        public LoggerProxy() { }

        /// <summary>
        /// Each method fixes its level here, and threshold filtering is left to LoggerFactory.Log.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Critical(string message, params object[] args) => LoggerFactory.Log(Level.Critical, this.module, message, args);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Debug(string message, params object[] args) => LoggerFactory.Log(Level.Debug, this.module, message, args);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Error(string message, params object[] args) => LoggerFactory.Log(Level.Error, this.module, message, args);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Information(string message, params object[] args) => LoggerFactory.Log(Level.Information, this.module, message, args);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Trace(string message, params object[] args) => LoggerFactory.Log(Level.Trace, this.module, message, args);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Warning(string message, params object[] args) => LoggerFactory.Log(Level.Warning, this.module, message, args);
    }
}
