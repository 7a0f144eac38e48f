/*
 * Reads a text file one line at a time and numbers each line as it is read. The constructor opens
 * the file and turns each kind of open failure into an exception with its own message. Both read
 * methods throw EndOfStreamException when no line is left.
 */
using System;
using System.IO;
using System.Text;

namespace ComGuruTerminal.Files
{
    public sealed class LineReader : ILineReader
    {
        public LineReader(string path)
        {
            // Makes legacy code-page encodings available process-wide.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException(nameof(path), "Path cannot be empty.");
            }

            // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
            // they must be caught before it; anything else, such as denied access, becomes a
            // FieldAccessException.
            try
            {
                reader = new StreamReader(path);
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException($"File {path} not found.");
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException($"Directory {path} not found.");
            }
            catch (IOException)
            {
                throw new IOException($"File {path} is in use.");
            }
            catch (Exception)
            {
                throw new FieldAccessException($"File {path} cannot be opened.");
            }
        }

        public void Dispose()
        {
            reader.Close();
            reader.Dispose();
            GC.SuppressFinalize(this);
        }

        public Line NextLine()
        {
            // The throw happens before the assignment, so at end of file line and lineNumber keep
            // the last line read; lineNumber starts at 0, so the first line is numbered 1.
            line = reader.ReadLine() ?? throw new EndOfStreamException();
            lineNumber++;
            return ActualLine;
        }

        public Line NextNonEmptyLine()
        {
            // A blank line is still consumed and counted before InvalidDataException is thrown.
            line = reader.ReadLine() ?? throw new EndOfStreamException();
            lineNumber++;

            if (string.IsNullOrWhiteSpace(line))
            {
                throw new InvalidDataException($"Data expected on line {lineNumber}, but line is empty.");
            }
            else
            {
                return ActualLine;
            }
        }

        /// <summary>
        /// Built anew on each access; before any read it is ("", 0).
        /// </summary>
        public Line ActualLine => new(line, lineNumber);

        private readonly StreamReader reader;

        private int lineNumber;

        private string line = string.Empty;
    }
}
