using Oblafen.Applications;
using Oblafen.Applications.Files;
using Oblafen.Applications.Log;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class LogCleanupTests
{
    private sealed class LogFolderAppInfo(string folder) : DummyAppInfo
    {
        public override DirectoryInfo LogDirectoryPath { get; } = new(folder);
    }

    [Fact]
    public async Task PreloadDeletesOnlyWeekOldLogFilesFromTheLogFolder()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // "other" is just as old but lacks the LOG- prefix and .txt extension, so it must
            // survive.
            string old = Path.Combine(folder, "LOG-old.txt"), fresh = Path.Combine(folder, "LOG-new.txt"), other = Path.Combine(folder, "old.log");
            foreach (string path in new[] { old, fresh, other }) File.WriteAllText(path, "x");
            // Eight days lies past the one-week limit. "fresh" keeps the current write time.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
            File.SetLastWriteTime(other, DateTime.Now.AddDays(-8));

            using var cleanup = new LogFileCleanupService(new LogFolderAppInfo(folder), new FileService());
            await cleanup.Preload(CancellationToken.None);

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(fresh));
            Assert.True(File.Exists(other));
        }
        finally { Directory.Delete(folder, true); }
    }
}
