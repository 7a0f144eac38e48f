using Oblafen.Applications.Files;
using Oblafen.Log;
using Xunit;

namespace ComGuruTerminal.Tests;

/// <summary>
/// The tests share the static LoggerFactory registration, so this collection keeps them from
/// running in parallel.
/// </summary>
[Collection("Log")]
public class BaseApplicationsFilesTests
{
    [Fact]
    public void CreateSaveStreamMakesMissingFolders()
    {
        // A fresh GUID root guarantees that the nested "a" and "b" folders do not exist
        // beforehand.
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string file = Path.Combine(root, "a", "b", "f.txt");
        try
        {
            using (new FileService().CreateSaveStream(file)) { }
            Assert.True(File.Exists(file));
        }
        finally { Directory.Delete(root, true); }
    }

    [Fact]
    public void CreateSaveStreamTakesAPlainFileNameInTheCurrentFolder()
    {
        // A relative name resolves against the current working directory.
        string file = Guid.NewGuid().ToString("N") + ".txt";
        try
        {
            using (new FileService().CreateSaveStream(file)) { }
            Assert.True(File.Exists(file));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public async Task SaveFileEndsWhenWrittenAndHandsAFailureToItsCaller()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string file = Path.Combine(folder, "f.txt");
        try
        {
            await new FileService().SaveFile(file, "text");
            Assert.Equal("text", File.ReadAllText(file));
            // "f.txt" is a file, so using it as a folder makes the returned task fail.
            await Assert.ThrowsAnyAsync<IOException>(() => new FileService().SaveFile(Path.Combine(file, "g.txt"), "text"));
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public async Task DeleteFileOlderThanRemovesOnlyOldFilesWithTheExactExtension()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string Make(string name, int daysOld)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysOld));
            return path;
        }
        // With a 60-hour limit, 3 days is 72 hours and 1 day is 24 hours. "old2.LOG" stays, so the
        // extension match is case-sensitive.
        string[] kept = [Make("new.log", 1), Make("old.txt", 3), Make("old2.LOG", 3)];
        string removed = Make("old.log", 3);
        try
        {
            await new FileService().DeleteFileOlderThan(folder, TimeSpan.FromHours(60), "log", CancellationToken.None);
            Assert.False(File.Exists(removed));
            Assert.All(kept, p => Assert.True(File.Exists(p)));
            // The hours of a span count, not only its whole days.
            await new FileService().DeleteFileOlderThan(folder, TimeSpan.FromHours(36), "log", CancellationToken.None);
            // new.log is 24 hours old, under 36, so it stays.
            Assert.True(File.Exists(kept[0]));
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public void LoadFileOfMissingFileLogsAnErrorAndRethrows()
    {
        var queue = new QueueLogger(5);
        LoggerFactory.AddLogger(queue);
        try
        {
            Assert.Throws<FileNotFoundException>(() => new FileService().LoadFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
        }
        finally { LoggerFactory.RemoveLogger(queue); }
        Assert.Equal(Level.Error, queue.Single().Level);
    }
}
