/*
 * Appends each entry as one UTF-8 text line to a file that stays open for the logger's lifetime.
 * The constructor creates the target directory, then opens the file in append mode, sharing it for
 * reading only. Log builds the line in a shared StringBuilder, encodes it chunk by chunk into
 * pooled buffers, and flushes after each entry. One lock guards the builder, the encoder and the
 * stream, and Dispose closes the stream under the same lock.
 */
using System;
using System.Buffers;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Channels;


namespace Oblafen.Log
{
    public sealed class FileLogger : LoggerBase
    {

        private const string itemSeparator = ": ";
        private readonly FileStream fileStream;
        private readonly Lock locker = new();
        private readonly StringBuilder stringBuilder = new();
        private readonly Encoder utf8Encoder = System.Text.Encoding.UTF8.GetEncoder();

        public FileLogger(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // GetFullPath resolves a bare name such as "app.log" against the current directory, so
            // the directory taken from it is the current one.
            var dir = Path.GetDirectoryName(Path.GetFullPath(filePath)) ?? filePath;
            if (!Directory.CreateDirectory(dir).Exists)
            {
                throw new DirectoryNotFoundException($"Failed to create directory {dir}");
            }
            fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Read);
        }

        protected override void Dispose(bool disposing)
        {
            // Taking the lock waits for any Log call in progress, so the stream is not closed
            // partway through a write.
            using (locker.EnterScope())
            {
                this.fileStream.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void Log(Level level, string module, string message, object[] args)
        {
            using (locker.EnterScope())
            {
                // DateTime.Now is appended with the current culture's default format.
                stringBuilder.Clear()
                    .Append(DateTime.Now)
                    .Append(itemSeparator)
                    .Append(module)
                    .Append(itemSeparator)
                    .Append(level)
                    .Append(itemSeparator)
                    .Append(message.TryFormat(args))
                    .AppendLine();

                foreach (var chunk in stringBuilder.GetChunks())
                {
                    // GetMaxByteCount gives the worst-case UTF-8 size for the chunk, so the
                    // encoded chunk always fits the rented buffer.
                    using var bufferManager = MemoryPool<byte>.Shared.Rent(System.Text.Encoding.UTF8.GetMaxByteCount(chunk.Length));
                    var byteCount = this.utf8Encoder.GetBytes(chunk.Span, bufferManager.Memory.Span, true);
                    // Only the first byteCount bytes are written, because the rented memory can be
                    // larger than requested.
                    this.fileStream.Write(bufferManager.Memory.Span[..byteCount]);
                }
                // Flushing on each entry makes every line reach the file before Log returns.
                this.fileStream.Flush();
            }
        }
    }
}
