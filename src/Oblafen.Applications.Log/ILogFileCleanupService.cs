using System;

namespace Oblafen.Applications.Log
{
    /// <summary>
    /// Deletes old log files while the application preloads its services.
    /// </summary>
    public interface ILogFileCleanupService : IPreLoadable, IDisposable
    {
    }
}
