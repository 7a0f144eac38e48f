/*
 * Adds helpers to ILogger: Debug-level markers that name the calling member, and Swallow, which
 * runs an action and logs the message of any exception at Error level instead of rethrowing it.
 */
using System.Runtime.CompilerServices;

namespace Oblafen.Log
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// The compiler fills caller with the calling member's name, so a call inside Save logs
        /// "Entering Save".
        /// </summary>
        public static void Enter(this ILogger logger, [CallerMemberName] string caller = "") => logger.Debug($"Entering {caller}");

        public static void Leave(this ILogger logger, [CallerMemberName] string caller = "") => logger.Debug($"Leaving {caller}");

        public static void Swallow(this ILogger logger, System.Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                logger.Error(e.Message);
            }
        }
    }
}
