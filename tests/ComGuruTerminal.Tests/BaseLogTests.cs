using System.Collections.Specialized;
using Oblafen.Log;
using Xunit;

namespace ComGuruTerminal.Tests;

/// <summary>
/// LoggerFactory keeps the engines, the global threshold and the module filters in static state.
/// Every test class that logs through it joins this collection so those tests run one at a time.
/// Otherwise one test's engines would receive another test's messages.
/// </summary>
[CollectionDefinition("Log", DisableParallelization = true)]
public class LogCollection { }

[Collection("Log")]
public class BaseLogTests
{
    private const string Module = "BaseLogTests.Module";

    /// <summary>
    /// Engines are removed in finally, so a failing body never leaves them attached to the shared
    /// factory.
    /// </summary>
    private static void WithEngines(Action body, params ILoggerEngine[] engines)
    {
        foreach (var engine in engines) LoggerFactory.AddLogger(engine);
        try { body(); }
        finally { foreach (var engine in engines) LoggerFactory.RemoveLogger(engine); }
    }

    /// <summary>
    /// A module filter overrides the global threshold both ways. Debug passes under a Warning
    /// global, and Warning is blocked under a Trace global when the module is set to Error.
    /// </summary>
    [Theory]
    [InlineData(Level.Warning, null, Level.Information, false)]
    [InlineData(Level.Warning, null, Level.Warning, true)]
    [InlineData(Level.Warning, Level.Debug, Level.Debug, true)]
    [InlineData(Level.Trace, Level.Error, Level.Warning, false)]
    public void GlobalThresholdFiltersUnlessTheModuleHasItsOwnLevel(Level global, Level? module, Level level, bool passes)
    {
        var queue = new QueueLogger(5);
        Level oldGlobal = LoggerFactory.GlobalThreshold;
        LoggerFactory.GlobalThreshold = global;
        // The module filter is set only for the rows that give one. It is removed in finally, so
        // the next row starts without it.
        if (module is Level m) LoggerFactory.ConfigureFilters(f => f[Module] = m);
        try
        {
            WithEngines(() => GetLogMethod(LoggerFactory.GetLogger(Module), level)("msg"), queue);
            Assert.Equal(passes ? 1 : 0, queue.Count);
        }
        finally
        {
            LoggerFactory.GlobalThreshold = oldGlobal;
            LoggerFactory.ConfigureFilters(f => f.Remove(Module));
        }
    }

    /// <summary>
    /// Any level other than the three listed is logged as Error.
    /// </summary>
    private static Action<string> GetLogMethod(ILogger logger, Level level) => level switch
    {
        Level.Debug => m => logger.Debug(m),
        Level.Information => m => logger.Information(m),
        Level.Warning => m => logger.Warning(m),
        _ => m => logger.Error(m),
    };

    [Fact]
    public void FileLoggerWritesFormattedLinesAndLaterEnginesStillReceiveThem()
    {
        // The Guid folder does not exist yet. The file is read later, so FileLogger must create
        // the missing folder.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.txt");
        var file = new FileLogger(path);
        var queue = new QueueLogger(5);
        try
        {
            WithEngines(() =>
            {
                ILogger logger = LoggerFactory.GetLogger(Module);
                logger.Warning("v={0}", 5);
                // With no arguments the braces are kept literally.
                logger.Warning("{braces}");
                // Index 1 is out of range for one argument. The line keeps the raw text with the
                // argument appended, "bad {1}x", and does not throw.
                logger.Warning("bad {1}", "x");
            }, file, queue);
        }
        finally { file.Dispose(); }

        // The file is read only after Dispose has closed the logger.
        string[] lines = File.ReadAllLines(path);
        Assert.Equal(3, lines.Length);
        // Each line ends in "module: Level: message".
        Assert.EndsWith($"{Module}: Warning: v=5", lines[0]);
        Assert.EndsWith(": {braces}", lines[1]);
        Assert.EndsWith(": bad {1}x", lines[2]);
        Assert.Equal(["v=5", "{braces}", "bad {1}x"], queue.Select(e => e.FormattedMessage));
        Directory.Delete(Path.GetDirectoryName(path)!, true);
    }

    [Fact]
    public void FileLoggerTakesABareFileNameInTheCurrentFolder()
    {
        string name = Guid.NewGuid().ToString("N") + ".txt";
        // A name with no folder part goes to the current directory. Construction alone creates the
        // file.
        new FileLogger(name).Dispose();
        Assert.True(File.Exists(name));
        File.Delete(name);
    }

    /// <summary>
    /// The engine removes itself from inside its own Log call. This checks that delivery survives
    /// the engine list changing under it.
    /// </summary>
    private sealed class OneShotEngine : ILoggerEngine
    {
        public int Calls;
        /// <summary>
        /// WithEngines removes this engine a second time in its finally. Removing an engine that is
        /// already gone does not throw.
        /// </summary>
        public void Log(Level level, string module, string message, object[] args) { Calls++; LoggerFactory.RemoveLogger(this); }
    }

    [Fact]
    public void AnEngineRemovedDuringDeliveryLeavesTheOthersReceiving()
    {
        var once = new OneShotEngine();
        var queue = new QueueLogger(5);
        WithEngines(() => LoggerFactory.GetLogger(Module).Error("a"), once, queue);
        Assert.Equal((1, 1), (once.Calls, queue.Count));
    }

    [Fact]
    public void QueueLoggerClearAnnouncesAReset()
    {
        var queue = new QueueLogger(2);
        queue.Log(Level.Trace, Module, "a", []);
        var actions = new List<NotifyCollectionChangedAction>();
        queue.CollectionChanged += (_, e) => actions.Add(e.Action);
        // Clear raises a single Reset, not one event per entry.
        queue.Clear();
        Assert.Equal([NotifyCollectionChangedAction.Reset], actions);
    }

    [Fact]
    public void QueueLoggerKeepsTheNewestEntriesAndAnnouncesEachAdd()
    {
        var queue = new QueueLogger(2);
        int adds = 0;
        queue.CollectionChanged += (_, e) => adds += e.Action == NotifyCollectionChangedAction.Add ? 1 : 0;
        // Capacity 2 drops the oldest entry, "a". Each Log still raises an Add, including the one
        // that pushes "a" out.
        foreach (string m in new[] { "a", "b", "c" }) queue.Log(Level.Trace, Module, m, []);
        Assert.Equal(["b", "c"], queue.Select(e => e.Message));
        Assert.Equal(3, adds);
    }

    [Fact]
    public void TypeMatchLoggerFiresOnLeadingArgumentTypeAndSwallowsHandlerErrors()
    {
        var seen = new List<string>();
        // This handler throws. The exception reaches neither the logging call nor later engines:
        // the queue still gets all 3 entries.
        var match = new TypeMatchLogger<InvalidOperationException>(e => { seen.Add(e.Message); throw new Exception("handler"); });
        var pair = new TypeMatchLogger<string, int>((s, i) => seen.Add(s + i));
        var queue = new QueueLogger(5);
        WithEngines(() =>
        {
            ILogger logger = LoggerFactory.GetLogger(Module);
            logger.Error("{0}", new InvalidOperationException("boom"));
            // The pair logger fires only for a leading string followed by an int. The next call,
            // with int then string, is ignored.
            logger.Error("{0}", "not an exception", 1);
            logger.Error("{0}", 1, "wrong order");
        }, match, pair, queue);
        Assert.Equal(["boom", "not an exception1"], seen);
        Assert.Equal(3, queue.Count);
    }

    [Fact]
    public void CriticalEventLoggerReactsOnlyToCritical()
    {
        int actions = 0, events = 0;
        // Error is ignored. Critical runs the action once and raises the event once.
        var critical = new CriticalEventLogger(() => actions++);
        critical.CriticalEventOccured += (_, _) => events++;
        critical.Log(Level.Error, Module, "e", []);
        critical.Log(Level.Critical, Module, "c", []);
        Assert.Equal((1, 1), (actions, events));
    }

    [Fact]
    public void SwallowLogsTheMessageAsErrorAndFlattenJoinsInnerMessages()
    {
        var queue = new QueueLogger(5);
        // Swallow catches the exception and logs its Message at Error level.
        WithEngines(() => LoggerFactory.GetLogger(Module).Swallow(() => throw new Exception("lost")), queue);
        Assert.Equal((Level.Error, "lost"), (queue.Single().Level, queue.Single().Message));
        // Flatten puts the outer message first and each inner message after it, separated by "\n".
        Assert.Equal("outer\ninner", new Exception("outer", new Exception("inner")).Flatten());
    }
}
