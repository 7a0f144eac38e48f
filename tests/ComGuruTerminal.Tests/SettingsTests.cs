using System.Diagnostics;
using System.IO.Compression;
using ComGuruTerminal.Settings;
using Oblafen.Applications.Files;
using Oblafen.Applications;
using Oblafen.Applications.Settings;
using Xunit;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class SettingsTests : IDisposable
{
    public sealed class SectionA { }
    public sealed class SectionB { }

    private sealed class TempAppInfo(string folder) : DummyAppInfo
    {
        public override string DefaultSettingsPath => Path.Combine(folder, "DefaultSettings.json");
        public override string UserSettingsPath => Path.Combine(folder, "Settings.json");
    }

    /// <summary>
    /// xUnit creates a new instance per test, so each test gets its own folder, deleted in Dispose.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly TempAppInfo appInfo;

    public SettingsTests()
    {
        appInfo = new TempAppInfo(folder);
        // The defaults hold a Fallback value for SectionA only. Each entry stores its type's full
        // name beside the value.
        File.WriteAllText(appInfo.DefaultSettingsPath,
            $$"""{ "{{typeof(SectionA).FullName}}": { "Fallback": { "TypeFullName": "System.String", "Value": "default" } } }""");
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// A new service on each call makes every read go through the saved file.
    /// </summary>
    private SettingsService<T> Service<T>() where T : class => new(appInfo, new JsonSettingService());

    [Fact]
    public void SettingsAreSavedAndReadBackPerSectionWithTheDefaultsAsFallback()
    {
        var a = Service<SectionA>();
        a.Set(5, "Count");
        a.Save();
        // Both sections share one user file, so saving SectionB must keep what SectionA saved.
        var b = Service<SectionB>();
        b.Set("b", "Count");
        b.Save();

        var again = Service<SectionA>();
        Assert.Equal(5, again.Get<int>("Count"));
        Assert.Equal("default", again.Get<string>("Fallback"));
        Assert.Equal("b", Service<SectionB>().Get<string>("Count"));
    }

    [Fact]
    public void OneUnreadableStoredTypeLosesNeitherItsSectionNorTheOthers()
    {
        // "Gone.Type" cannot be resolved. Its entry must still be written back unchanged when
        // another section is saved.
        File.WriteAllText(appInfo.UserSettingsPath, $$"""
            { "{{typeof(SectionA).FullName}}": {
                "Gone": { "TypeFullName": "Gone.Type", "Value": { "x": 1 } },
                "Count": { "TypeFullName": "System.Int32", "Value": 7 } } }
            """);

        Assert.Equal(7, Service<SectionA>().Get<int>("Count"));
        var b = Service<SectionB>();
        b.Set(1, "Count");
        b.Save();

        var saved = File.ReadAllText(appInfo.UserSettingsPath);
        Assert.Contains("Gone.Type", saved);
        Assert.Contains("\"x\": 1", saved);
        Assert.Equal(7, Service<SectionA>().Get<int>("Count"));
    }

    [Fact]
    public void AFileThatCannotBeReadIsKeptWhenAnotherSectionIsSaved()
    {
        // "seven" cannot be read as an Int32. Saving another section must then leave the whole
        // file byte for byte as it was.
        string stored = $$"""{ "{{typeof(SectionA).FullName}}": { "Count": { "TypeFullName": "System.Int32", "Value": "seven" } } }""";
        File.WriteAllText(appInfo.UserSettingsPath, stored);

        var b = Service<SectionB>();
        b.Set(1, "Count");
        b.Save();

        Assert.Equal(stored, File.ReadAllText(appInfo.UserSettingsPath));
    }

    [Fact]
    public void AnExportedArchiveImportedOverChangedSettingsBringsTheExportedValuesBack()
    {
        ComGuruSettings Com() => new(Service<ComGuruSettings>(), new FileService());
        Com().DefaultBaudRate = 9600;
        // The archive sits beside the folder, not inside it, so zipping the folder cannot take in
        // the archive.
        string archive = folder + ".comgts";
        try
        {
            // The calls of SettingViewModel's export and import.
            ZipFile.CreateFromDirectory(Com().AppConfigPath, archive, CompressionLevel.Optimal, true);
            Com().DefaultBaudRate = 300;
            ZipFile.ExtractToDirectory(archive, Path.GetDirectoryName(Com().AppConfigPath)!, overwriteFiles: true);

            Assert.Equal(9600, Com().DefaultBaudRate);
        }
        finally { File.Delete(archive); }
    }

    [Fact]
    public void AStoredTypeIsReadBackAsItselfInAProcessThatHasNotLoadedItsAssemblyYet()
    {
        var a = Service<SectionA>();
        a.Set(Oblafen.Strings.UnprintableCharacterView.Hexadecimal, "View");
        a.Save();

        // The test assembly run as a program (see Program) reads the file in a fresh process.
        var child = Process.Start(new ProcessStartInfo("dotnet", [typeof(Program).Assembly.Location, appInfo.UserSettingsPath, typeof(SectionA).FullName!, "View"])
            { RedirectStandardOutput = true })!;
        // Reading all output before waiting keeps a full pipe from blocking the child.
        string type = child.StandardOutput.ReadToEnd();
        child.WaitForExit();
        Assert.Equal(typeof(Oblafen.Strings.UnprintableCharacterView).FullName, type);
    }
}
