using CommonNet.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Files.Windows;
using Oblafen.Log;
using Oblafen.Log.Windows;
using Oblafen.Reflection;
using Oblafen.ViewModels;
using Xunit;

namespace ComGuruTerminal.Tests;

public class MakerPartsTests
{
    public interface IFirst { }
    public interface ISecond { }
    public sealed class Both : IFirst, ISecond { }

    internal interface IProbe { }
    internal interface ISubProbe : IProbe { }
    internal abstract class AbstractProbe : IProbe { }
    internal sealed class ConcreteProbe : AbstractProbe, ISubProbe { }

    [Fact]
    public void TwoServiceSingletonHandsOutOneInstanceAlsoWhenTheSecondIsTheImplementation()
    {
        // One registration covers both service types, and both must resolve to the same instance.
        var provider = new ServiceCollection().AddSingleton<IFirst, ISecond, Both>().BuildServiceProvider();
        Assert.Same(provider.GetRequiredService<IFirst>(), provider.GetRequiredService<ISecond>());

        // When the second service type is the implementation itself, it still shares that one
        // instance.
        provider = new ServiceCollection().AddSingleton<IFirst, Both, Both>().BuildServiceProvider();
        Assert.Same(provider.GetRequiredService<IFirst>(), provider.GetRequiredService<Both>());
    }

    [Fact]
    public void RelayCommandRunsItsActionAndHonoursItsPredicate()
    {
        object? received = null;
        // The predicate lets only ints through, so the string below is refused.
        var command = new RelayCommand(parameter => received = parameter, parameter => parameter is int);

        command.Execute(5);

        Assert.Equal(5, received);
        Assert.True(command.CanExecute(1));
        Assert.False(command.CanExecute("1"));
        // Without a predicate every parameter, null included, can execute.
        Assert.True(new RelayCommand(_ => { }).CanExecute(null));
    }

    [Fact]
    public void LazyCommandFactoryRunsAParameterlessActionOnlyOnceBuilt()
    {
        int runs = 0;
        // The action takes no parameter, so the one given to Execute is ignored.
        var command = LazyCommandFactory.Create(() => runs++, parameter => false);

        // The command is only built when Value is first read.
        Assert.False(command.IsValueCreated);
        command.Value.Execute("ignored");

        Assert.Equal(1, runs);
        Assert.False(command.Value.CanExecute(null));
    }

    [Fact]
    public void GetImplementorsFindsOnlyConcreteClassesInternalOnesIncluded()
    {
        // The abstract class and the sub-interface are excluded. The nested internal class is
        // still found.
        Assert.Equal([typeof(ConcreteProbe)], typeof(IProbe).GetImplementors());
    }

    [Fact]
    public void IniFileReadsTheKeyOfItsSectionIgnoringCaseCommentsAndSpaces()
    {
        var file = new FileInfo(Path.GetTempFileName());
        try
        {
            // "[Other]" holds a wrong Branch and commented lines hold decoys. The wanted key
            // differs in case and has spaces around it.
            File.WriteAllLines(file.FullName, ["[Other]", "Branch=wrong", "; Branch=comment", "[deployment]", "; Branch=comment", "  branch = beta  "]);
            var ini = new IniFile(file);

            Assert.Equal("beta", ini.Read("Deployment", "Branch"));
            // A missing key gives an empty string, not null or an exception.
            Assert.Equal(string.Empty, ini.Read("Deployment", "Missing"));
        }
        finally
        {
            file.Delete();
        }

        // A file that no longer exists also reads as empty.
        Assert.Equal(string.Empty, new IniFile(file).Read("Deployment", "Branch"));
    }

    [Fact]
    public void WpfQueueLoggerKeepsTheNewestEntriesUpToItsCapacity()
    {
        // With capacity 2, the third entry pushes out the first.
        var logger = new WpfQueueLogger(2);

        logger.Log(Level.Information, "Module", "first {0}", "a");
        logger.Log(Level.Warning, "Module", "second {0}", "b");
        logger.Log(Level.Error, "Module", "third {0}", "c");

        Assert.Equal(["second b", "third c"], logger.Select(entry => entry.FormattedMessage));
    }
}
