/*
 * Base for engines that unregister themselves from LoggerFactory when disposed; derived classes
 * implement Log and may extend Dispose(bool), calling the base version.
 */
using System;

namespace Oblafen.Log
{
    /// <summary>
    /// 日志基础类,提供实现了<see cref="IDisposable"/>接口的基础框架。
    /// </summary>
    public abstract class LoggerBase : ILoggerEngine, IDisposable
    {
        private bool disposedValue;

        public abstract void Log(Level level, string module, string message, object[] args);

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removal happens only on the first Dispose; later calls do nothing because
                    // disposedValue is already set.
                    LoggerFactory.RemoveLogger(this);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
