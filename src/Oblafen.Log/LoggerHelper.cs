/*
 * Maps levels to four-letter tags and console colors for the output engines, and formats messages
 * without letting formatting errors escape.
 */
using System;

namespace Oblafen.Log
{
    public static class LoggerHelper
    {
        public static string GetLevelShortString(this Level logLevel)
        {
            // Every tag is four characters long so console output lines up; an undefined level
            // value gives four spaces.
            return logLevel switch
            {
                Level.Trace => "trce",
                Level.Debug => "dbug",
                Level.Information => "info",
                Level.Warning => "warn",
                Level.Error => "fail",
                Level.Critical => "crit",
                _ => "    ",
            };
        }

        public static ConsoleColor GetLevelColor(this Level level)
        {
            return level switch
            {
                Level.Trace => ConsoleColor.Gray,
                Level.Debug => ConsoleColor.Gray,
                Level.Information => ConsoleColor.DarkGreen,
                Level.Warning => ConsoleColor.Yellow,
                Level.Error => ConsoleColor.Red,
                Level.Critical => ConsoleColor.Red,
                _ => ConsoleColor.White,
            };

        }

        public static string TryFormat(this string message, params object[] args)
        {
            // When there are no args, the message is returned without parsing, so literal braces
            // such as "{x}" pass through unchanged.
            if (args is null || args.Length == 0)
            {
                return message;
            }

            try
            {
                // If string.Format throws, the raw message is returned with the args appended. For
                // example, "x={1}" with args [5] gives "x={1}5", because the first arg follows the
                // message directly and only later args are joined with newline, tab and space.
                return string.Format(message, args);
            }
            catch
            {
                return message + string.Join("\n\t ", args);
            }
        }
    }
}
