using System.Configuration;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using Oblafen.Applications.ViewModels;
using Oblafen.Collections;
using Oblafen.Log;
using Xunit;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class CoreTests
{
    public sealed class SingletonProbe : ISingletonAutoConfigurable { }
    /// <summary>
    /// The scoped probe is internal and is still expected to be registered. Each probe must appear
    /// exactly once, or Single throws.
    /// </summary>
    internal sealed class ScopedProbe : IScopedAutoConfigurable { }
    public sealed class TransientProbe : IAutoConfigurable { }

    public sealed record Sample(string Name, int Count) : IName;

    public sealed class Entry { public int N { get; set; } }

    private sealed class Entries(IJsonService json, ISettingsService settings) : ReceivingObjectCollection<Entry>(json, settings)
    {
        /// <summary>
        /// The collection reads and writes this file in the folder of the settings file.
        /// </summary>
        protected override string ConfigFileName => "entries.json";
    }

    [Fact]
    public void RegisterAutoConfigurablesUsesTheLifetimeItsMarkerNames()
    {
        var services = new ServiceCollection().RegisterAutoConfigurables();
        ServiceLifetime LifetimeOf(Type type) => services.Single(d => d.ServiceType == type).Lifetime;

        Assert.Equal(ServiceLifetime.Singleton, LifetimeOf(typeof(SingletonProbe)));
        Assert.Equal(ServiceLifetime.Scoped, LifetimeOf(typeof(ScopedProbe)));
        Assert.Equal(ServiceLifetime.Transient, LifetimeOf(typeof(TransientProbe)));
    }

    [Fact]
    public void JsonServiceSavesAndLoadsAndRefusesAJsonNull()
    {
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "sample.json");
        try
        {
            var json = new JsonService();
            json.SaveJson(new Sample("a", 3), file);
            Assert.Equal(new Sample("a", 3), json.LoadJson<Sample>(file));

            // A JSON literal null is refused with InvalidDataException rather than returned as
            // null.
            File.WriteAllText(file, "null");
            Assert.Throws<InvalidDataException>(() => json.LoadJson<Sample>(file));
        }
        finally { Directory.Delete(Path.GetDirectoryName(file)!, true); }
    }

    [Fact]
    public async Task JsonServiceSavesBeforeReturningAndHandsFailuresToTheCaller()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // "blocked" is a file. Using it as a folder makes any save below it fail with IOException.
        string sub = Path.Combine(folder, "sub"), blocked = Path.Combine(folder, "file");
        File.WriteAllText(blocked, "");
        var json = new JsonService();
        try
        {
            // The save is complete once the await returns, so the load right after sees it.
            await json.SaveJsonAsync(new Sample("a", 1), Path.Combine(folder, "a.json"));
            Assert.Equal(new Sample("a", 1), json.LoadJson<Sample>(Path.Combine(folder, "a.json")));
            // A failed save faults the returned task; the IOException is not lost.
            await Assert.ThrowsAnyAsync<IOException>(() => json.SaveJsonAsync(new Sample("a", 1), Path.Combine(blocked, "a.json")));

            // One file per name, the later object of a name last.
            json.SaveJsonFiles([new Sample("b", 1), new Sample("b", 2)], sub, "json");
            // SaveJsonFiles creates the missing "sub" folder and names each file after the
            // object's Name.
            Assert.Equal(new Sample("b", 2), json.LoadJson<Sample>($"{sub}\\b.json"));
            Assert.ThrowsAny<IOException>(() => json.SaveJsonFiles([new Sample("c", 1)], Path.Combine(blocked, "sub"), "json"));
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public void AReceivingCollectionSavesAtDisposeOverNoFileItCouldNotRead()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string file = Path.Combine(folder, "entries.json");
        // The stub answers the settings service calls with the path of a settings file in the temp
        // folder.
        var settings = DispatchProxy.Create<ISettingsService, LineReaderAndDashboardTests.Stub>();
        ((LineReaderAndDashboardTests.Stub)(object)settings).Handler = (_, _) => Path.Combine(folder, "Settings.json");
        try
        {
            // The truncated JSON cannot be read. Dispose then leaves the existing file as it was
            // rather than overwriting it.
            File.WriteAllText(file, """[ { "N": 1 }, """);
            new Entries(new JsonService(), settings).Dispose();
            Assert.Equal("""[ { "N": 1 }, """, File.ReadAllText(file));

            // A missing file is written at Dispose.
            File.Delete(file);
            new Entries(new JsonService(), settings).Dispose();
            // With no file at all, Dispose writes the empty list.
            Assert.Equal("[]", File.ReadAllText(file));
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public void AReceivingCollectionWithoutASettingsFolderLooksInTheFolderOfTheUserConfiguration()
    {
        var settings = DispatchProxy.Create<ISettingsService, LineReaderAndDashboardTests.Stub>();
        string userConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath;
        var queue = new QueueLogger(50);
        LoggerFactory.AddLogger(queue);
        try { _ = new Entries(new JsonService(), settings); }
        finally { LoggerFactory.RemoveLogger(queue); }
        // The folder is checked through the log message, which quotes the file path in single
        // quotes.
        Assert.Contains(queue, e => e.FormattedMessage.Contains($"'{Path.Combine(Path.GetDirectoryName(userConfig)!, "entries.json")}'"));
    }
}
