/*
 * Preload failure carrying a Details text; OblafenApplication splits Details into lines for its
 * failure summary.
 */
using System;

namespace Oblafen.Applications
{
    public class PreLoadingException : Exception
    {
        public string Details { get; }

        public PreLoadingException(string message, string details, Exception ex) : base(message, ex)
        {
            Details = details;
        }

        public PreLoadingException(string message, string details) : base(message)
        {
            Details = details;
        }
    }
}
