/*
 * Compresses and decompresses GZip data between byte arrays and files, using GZipStream over
 * memory or file streams. Each method copies the whole input through the stream in one pass.
 * FileMode.Create overwrites an existing destination file, and FileMode.Open throws if the source
 * file is missing.
 */
using System.IO.Compression;

namespace Oblafen.Files;

public static class ZipCompression
{
  public static byte[] Zip(byte[] bytes)
  {
    using var output = new MemoryStream();
    // With leaveOpen set to true, output stays usable after the GZipStream is disposed. That
    // disposal at the end of the block flushes the last compressed data, so ToArray has to come
    // after it.
    using (var gzipStream = new GZipStream(output, CompressionMode.Compress, true))
    {
      using (var memStream = new MemoryStream(bytes))
      {
        memStream.CopyTo(gzipStream);
      }
    }
    return output.ToArray();
  }

  public static byte[] Unzip(byte[] bytes)
  {
    using var output = new MemoryStream();
    using (var memStream = new MemoryStream(bytes))
    {
      using var gzipStream = new GZipStream(memStream, CompressionMode.Decompress, true);
      gzipStream.CopyTo(output);
    }
    return output.ToArray();
  }

  public static void Zip(string source, string destination)
  {
    using var sourceStream = new FileStream(source, FileMode.Open);
    using var destinationStream = new FileStream(destination, FileMode.Create);
    // Because it is declared last, the GZipStream is disposed first and flushes its remaining data
    // into the file before the file stream closes.
    using var gzipStream = new GZipStream(destinationStream, CompressionMode.Compress);
    sourceStream.CopyTo(gzipStream);
  }

  public static void Unzip(string source, string destination)
  {
    using var sourceStream = new FileStream(source, FileMode.Open);
    using var destinationStream = new FileStream(destination, FileMode.Create);
    using var gzipStream = new GZipStream(sourceStream, CompressionMode.Decompress);
    gzipStream.CopyTo(destinationStream);
  }

  public static byte[] Unzip(string source)
  {
    using var sourceStream = new FileStream(source, FileMode.Open);
    using var stream = new MemoryStream();
    using var gzipStream = new GZipStream(sourceStream, CompressionMode.Decompress);
    // CopyTo reads all of the decompressed content, so ToArray can be taken while the streams are
    // still open.
    gzipStream.CopyTo(stream);
    return stream.ToArray();
  }

  public static void Zip(byte[] bytes, string destination)
  {
    using var destinationStream = new FileStream(destination, FileMode.Create);
    using var gzipStream = new GZipStream(destinationStream, CompressionMode.Compress);
    using var memStream = new MemoryStream(bytes);
    memStream.CopyTo(gzipStream);
  }
}
