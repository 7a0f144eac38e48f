/*
 * Wraps file system calls for creating folders, reading, writing, streaming, listing and deleting
 * files, including deleting files by age. Each call logs a trace on success, and logs an error and
 * rethrows on failure. Most methods open a tracing activity that is disposed when the method
 * returns. LoadFileAsync and SaveFile share one single-slot semaphore, so within one instance
 * those async reads and writes run one at a time, while the synchronous methods skip it. SaveFile
 * and CreateSaveStream first create the file's parent folder through a shared helper.
 */
using System.Diagnostics;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;


namespace Oblafen.Applications.Files;

public sealed class FileService : IFileService
{
    private readonly ILogger logger = LoggerFactory.GetLogger<FileService>();
    private readonly ITracing tracer = TracingFactory.GetTracer<FileService>();
    /// <summary>
    /// With a count of one, only one async load or save holds the slot, and each holder releases it
    /// in finally; a missed release would block every later call.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);


    public FileService()
    {
    }


    public void CreateFolder(string folderName)
    {
        using var activity = tracer.Start(); 

        try
        {
            // Null or empty names skip creation, but the success trace below is still written, as
            // it is when the folder already exists.
            if (!Directory.Exists(folderName) && !string.IsNullOrEmpty(folderName))
            {
                var directoryInfo = Directory.CreateDirectory(folderName);
                if (!directoryInfo.Exists)
                    throw new DirectoryNotFoundException("Failed to create directory " + folderName);

            }

            logger.Trace("Folder " + folderName + " created.");
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to create folder {folderName} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    /// <summary>
    /// The caller owns the returned open stream and must dispose it.
    /// </summary>
    public FileStream CreateSaveStream(string fileName)
    {
        using var activity = tracer.Start();

        try
        {
            CreateDirectoryIfDoesNotExists(fileName);

            // File.Create truncates an existing file to zero length rather than failing.
            FileStream stream = File.Create(fileName);

            logger.Trace("Stream " + fileName + " created.");

            return stream;
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to create stream {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    public void DeleteFile(string fileName)
    {
        using var activity = tracer.Start();

        try
        {
            // File.Delete does not throw for a missing file in an existing folder, so the trace is
            // logged then too.
            File.Delete(fileName);

            logger.Trace("File " + fileName + " deleted.");
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to delete file {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    /// <summary>
    /// All work runs synchronously and a completed task is returned. Cancellation is checked before
    /// each file, so files deleted before it stay deleted.
    /// </summary>
    public Task DeleteFileOlderThan(string path, TimeSpan timeSpan, string extensionWithoutDot, CancellationToken cancellationToken)
    {
        using var activity = tracer.Start();
        logger.Trace($"Deleting files older than {timeSpan.TotalDays} days from {path} with extension {extensionWithoutDot}.");

        var deletedFiles = 0;
        // A path that does not exist is not an error: nothing is deleted and the count logged is
        // 0.
        var directoryInfo = new DirectoryInfo(path);

        try
        {
            if (directoryInfo.Exists)
            {
                // Only files directly in this folder are checked, not those in subfolders. For a
                // 7-day span, a file last written 8 days ago is deleted and one written 6 days ago
                // is kept.
                foreach (var fileInfo in directoryInfo.GetFiles())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // The whole span counts, hours included. Matching is case-sensitive, so "log"
                    // does not match ".LOG"; an empty extension matches every file.
                    if (fileInfo.LastWriteTime < DateTime.Now - timeSpan && (string.IsNullOrEmpty(extensionWithoutDot) || fileInfo.FullName.EndsWith("." + extensionWithoutDot, StringComparison.Ordinal)))
                    {
                        fileInfo.Delete();
                        deletedFiles++;
                    }
                }
            }

            logger.Trace($"Deleted {deletedFiles} files.");
            return Task.CompletedTask;
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to delete files from {path} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    /// <summary>
    /// An extension of "json" gives the pattern "*.json", and every subfolder is searched. Unlike
    /// the other methods, this one opens no tracing activity.
    /// </summary>
    public string[] GetFilesPaths(string folder, string extension)
    {
        try
        {
            return Directory.GetFiles(folder, "*." + extension, SearchOption.AllDirectories);
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to get list of files from folder {folder} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    public string LoadFile(string fileName)
    {
        using var activity = tracer.Start();

        try
        {
            string fileContent = File.ReadAllText(fileName);

            logger.Trace("File " + fileName + " loaded.");

            return fileContent;
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to load file {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    public async Task<string> LoadFileAsync(string fileName, CancellationToken cancellationToken)
    {
        using var activity = tracer.Start();

        // The wait comes before the try. A cancellation while waiting therefore throws without an
        // error log, and without a release for a slot it never took.
        await semaphoreSlim.WaitAsync(cancellationToken);

        try
        {
            string fileContent = await File.ReadAllTextAsync(fileName, cancellationToken);

            logger.Trace("File " + fileName + " loaded.");

            return fileContent;
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to load file {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
        finally
        {
            semaphoreSlim.Release();
        }
    }


    /// <summary>
    /// The caller owns the returned read-only stream and must dispose it.
    /// </summary>
    public FileStream LoadFileStream(string fileName)
    {
        using var activity = tracer.Start();

        try
        {
            FileStream stream = File.OpenRead(fileName);

            logger.Trace("File " + fileName + " loaded.");

            return stream;
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to load file {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
    }


    /// <summary>
    /// The returned task ends when the file is written, or carries the exception that stopped it.
    /// </summary>
    public async Task SaveFile(string fileName, string fileContent)
    {
        using var activity = tracer.Start();

        // This wait takes no cancellation token, so a save waits as long as an earlier load or
        // save holds the slot.
        await semaphoreSlim.WaitAsync();

        try
        {
            // The folder is created inside the semaphore, so it exists before the write starts.
            CreateDirectoryIfDoesNotExists(fileName);
            await File.WriteAllTextAsync(fileName, fileContent);

            logger.Trace("File " + fileName + " saved.");
        }
        catch (Exception exception)
        {
            logger.Error($"Unable to save file {fileName} due to: \n\t{exception.Message}.");
            throw;
        }
        finally
        {
            semaphoreSlim.Release();
        }
    }


    /// <summary>
    /// For "data/out.txt" the directory is "data", which is created if missing. For "out.txt" it is
    /// empty, and nothing is created.
    /// </summary>
    static private void CreateDirectoryIfDoesNotExists(string fileName)
    {
        // GetDirectoryName returns null for a root path. A bare file name gives an empty string:
        // the file goes into the current folder, which exists.
        string directory = Path.GetDirectoryName(fileName) ?? throw new DirectoryNotFoundException("Unable to read directory information from path " + fileName + ".");
        // Short-circuiting means CreateDirectory runs only for a non-empty directory that does not
        // yet exist.
        if (directory.Length > 0 && !Directory.Exists(directory) && !Directory.CreateDirectory(directory).Exists)
            throw new DirectoryNotFoundException("Failed to create directory " + directory);
    }
}
