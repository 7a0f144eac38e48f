/*
 * Contract for a logging-capable service that shows a splash screen, optionally checking for
 * updates.
 */
using Oblafen.Log;

using System.Threading.Tasks;

namespace Oblafen.Applications.SplashScreen
{
    public interface ISplashScreenService : ILoggerEngine
    {
        Task<bool> ShowSplashScreen(bool requireUpdate, params Task[] preloadTasks);
    }
}
