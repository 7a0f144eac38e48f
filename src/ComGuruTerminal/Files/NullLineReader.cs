/*
 * Placeholder reader with no file: both read methods throw NotImplementedException, which
 * FilePlayer reports as no file selected, and ActualLine throws NotSupportedException.
 */
using System;

namespace ComGuruTerminal.Files
{
    public sealed class NullLineReader : ILineReader
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public Line NextLine()
        {
            throw new NotImplementedException("NullLineReader cannot pass next line.");
        }

        public Line NextNonEmptyLine()
        {
            throw new NotImplementedException("NullLineReader cannot pass next line.");
        }

        public Line ActualLine => throw new NotSupportedException();
    }
}
