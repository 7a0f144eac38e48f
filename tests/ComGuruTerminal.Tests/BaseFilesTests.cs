using Oblafen.Files;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseFilesTests
{
    [Fact]
    public void IncrementalUsesAndAdvancesTheNumber()
    {
        var source = new FileNameSource("dir", "log", "txt", FileNamingPolicy.Incremental, "", 7);
        // The counter starts at 7 and every call advances it: the name uses 7, and the path that
        // follows already uses 8.
        Assert.Equal("log_7.txt", source.GetFileName());
        Assert.Equal(Path.Combine("dir", "log_8.txt"), source.GetFilePath());
    }

    /// <summary>
    /// Any other format, "%" here, gives the DateTime shape of year and five two-digit parts.
    /// Integer gives at least 16 digits, Hex at least 14 uppercase digits, and Guid 32 lowercase
    /// digits with no dashes.
    /// </summary>
    [Theory]
    [InlineData(FileNamingPolicy.UserDefined, "yyyy", @"^log_\d{4}\.txt$")]
    [InlineData(FileNamingPolicy.UserDefined, "%", @"^log_\d{4}(-\d{2}){5}\.txt$")]
    [InlineData(FileNamingPolicy.DateTime, "", @"^log_\d{4}(-\d{2}){5}\.txt$")]
    [InlineData(FileNamingPolicy.DateTimeCompact, "", @"^log_\d{8}-\d{6}\.txt$")]
    [InlineData(FileNamingPolicy.DateTimeInteger, "", @"^log_\d{16,}\.txt$")]
    [InlineData(FileNamingPolicy.DateTimeHex, "", @"^log_[0-9A-F]{14,}\.txt$")]
    [InlineData(FileNamingPolicy.Guid, "", @"^log_[0-9a-f]{32}\.txt$")]
    public void EachPolicyShapesTheName(FileNamingPolicy policy, string format, string pattern)
        => Assert.Matches(pattern, FileNameGenerator.GetFileName("log", "txt", policy, format, 0));

    [Fact]
    public void UnknownPolicyThrows()
        => Assert.Throws<NotImplementedException>(() => FileNameGenerator.GetFileName("log", "txt", (FileNamingPolicy)99, "", 0));

    [Fact]
    public void ZipRoundTripsInMemoryAndThroughAFile()
    {
        // 500 repeated characters make sure the zipped form is shorter than the input.
        byte[] data = System.Text.Encoding.ASCII.GetBytes(new string('x', 500) + "end");
        byte[] zipped = ZipCompression.Zip(data);
        Assert.True(zipped.Length < data.Length);
        Assert.Equal(data, ZipCompression.Unzip(zipped));

        string path = Path.GetTempFileName();
        try
        {
            ZipCompression.Zip(data, path);
            Assert.Equal(data, ZipCompression.Unzip(path));
        }
        finally { File.Delete(path); }
    }
}
