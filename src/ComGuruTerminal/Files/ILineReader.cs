using System;

namespace ComGuruTerminal.Files
{
    /// <summary>
    /// Reads a text file line by line.
    /// </summary>
    public interface ILineReader : IDisposable
    {
        Line NextLine();

        Line NextNonEmptyLine();

        Line ActualLine { get; }
    }
}
