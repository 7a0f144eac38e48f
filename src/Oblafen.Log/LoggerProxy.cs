/*
 * Forwards each level method to LoggerFactory.Log, using the module name fixed at construction.
 * The constructor is internal, so instances are created inside the assembly, such as by
 * LoggerFactory.GetLogger. Threshold checks and delivery to engines happen in LoggerFactory, not
 * here.
 */
using System.Runtime.CompilerServices;

namespace Oblafen.Log
{
    public sealed class LoggerProxy : ILogger
    {
        private readonly string module;

        /// <summary>
        /// The module name is the key for per-module thresholds, so it must equal a key set through
        /// ConfigureFilters for that module's threshold to apply.
        /// </summary>
        internal LoggerProxy(string module)
        {
            this.module = module;
        }

        /// <summary>
        /// When no args are given, params passes an empty array, which TryFormat treats as nothing
        /// to format.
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
