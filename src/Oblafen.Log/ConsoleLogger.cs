/*
 * Writes each entry to the console as two lines: a short level tag in the level's color followed
 * by the module name, then the formatted message indented by six spaces.
 */
using System;

namespace Oblafen.Log
{
    public sealed class ConsoleLogger : LoggerBase
    {
        private const string messagePadding = "      ";

        public override void Log(Level level, string module, string message, object[] args)
        {
            var oldColor = Console.ForegroundColor;
            Console.ForegroundColor = level.GetLevelColor();
            Console.Write(level.GetLevelShortString());
            // The previous color is restored before the separator, so only the level tag is
            // colored.
            Console.ForegroundColor = oldColor;
            Console.Write(": ");
            Console.WriteLine(module);

            Console.Write(messagePadding);
            Console.WriteLine(message.TryFormat(args));
        }
    }
}
