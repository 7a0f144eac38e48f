/*
 * A read-only pairing of a line's text with its number, where null text is rejected. Trimmed
 * strips only spaces and tabs, so " \tA\t" gives "A"; ToString gives "line #3: A".
 */
using System;

namespace ComGuruTerminal.Files
{
    public sealed class Line
    {
        public Line(string text, int lineNumber)
        {
            LineNumber = lineNumber;
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public int LineNumber { get; private set; }

        public string Text { get; private set; }

        public string Trimmed => Text.Trim([' ', '\t']);

        public override string ToString() => $"line #{LineNumber}: {Text}";
    }
}
