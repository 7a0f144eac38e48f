/*
 * Flatten joins the messages of an exception and its chain of inner exceptions, outermost first,
 * one per line; a null exception gives an empty string.
 */
using System;

namespace Oblafen.Log
{
    public static class ExceptionsHandling
    {
        public static string Flatten(this Exception e)
            => e switch
            {
                Exception { InnerException: not null } => $"{e.Message}\n{Flatten(e.InnerException)}",
                _ => e?.Message ?? string.Empty,
            };
    }
}
