/*
 * Sends each entry to the debugger output as one line: module, level name and formatted message,
 * separated by colons.
 */
namespace Oblafen.Log
{
    public sealed class DebugLogger : LoggerBase
    {

        public override void Log(Level level, string module, string message, object[] args)
        {
            System.Diagnostics.Debug.Write(module);
            System.Diagnostics.Debug.Write(": ");
            System.Diagnostics.Debug.Write(level);
            System.Diagnostics.Debug.Write(": ");
            System.Diagnostics.Debug.WriteLine(message.TryFormat(args));
        }
    }
}
