using Microsoft.Extensions.DependencyInjection;
using Oblafen.Applications.Json;
using Oblafen.Applications.ViewModels;
using Xunit;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class CoreTests
{
    public sealed class SingletonProbe : ISingletonAutoConfigurable { }
    internal sealed class ScopedProbe : IScopedAutoConfigurable { }
    public sealed class TransientProbe : IAutoConfigurable { }

    public sealed record Sample(string Name, int Count);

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

            File.WriteAllText(file, "null");
            Assert.Throws<InvalidDataException>(() => json.LoadJson<Sample>(file));
        }
        finally { Directory.Delete(Path.GetDirectoryName(file)!, true); }
    }
}
