using Oblafen.Applications.Trace;
using Oblafen.Files;
using Xunit;

namespace ComGuruTerminal.Tests;

/// <summary>
/// Runs in the Log collection, so it never overlaps the tests that change LoggerFactory state.
/// </summary>
[Collection("Log")]
public class BaseTraceTests
{
    private sealed class Settings : ITracerSettings
    {
        public string LastTraceFolderPath { get; set; } = "";
        public FileNamingPolicy TraceFileNamingPolicy { get; set; } = FileNamingPolicy.Incremental;
        /// <summary>
        /// Starting at 3, the trace file is trace_3.txt and the stored counter moves on to 4.
        /// </summary>
        public int LastTraceFileIncrement { get; set; } = 3;
        public string Format { get; set; } = "";
    }

    /// <summary>
    /// Makes the protected StartTrace and WriteLine callable from the tests.
    /// </summary>
    private sealed class TestTracer(ITracerSettings settings) : TracerBase(settings)
    {
        protected override string FileName => "trace";
        protected override string SwName => "Sw";
        protected override string Extension => "txt";
        protected override void WriteHeader() => WriteLine("HEADER");
        public void Start() => StartTrace();
        public void Write(string line) => WriteLine(line);
    }

    [Fact]
    public void StartWritesANamedTraceFileAndStopClosesIt()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        var settings = new Settings { LastTraceFolderPath = folder };
        var statuses = new List<TracerStatus>();
        var tracer = new TestTracer(settings);
        // Subscribing delivers the current status, Stopped, at once. That is why the expected list
        // starts with Stopped.
        using var subscription = tracer.StatusChanged.Subscribe(statuses.Add);
        try
        {
            tracer.Start();
            Assert.True(tracer.Tracing);
            tracer.Write("line");
            tracer.StopTrace();
            // A write after StopTrace is dropped without throwing, so the file stays at 4 lines.
            tracer.Write("after stop");

            Assert.Equal([TracerStatus.Stopped, TracerStatus.Running, TracerStatus.Stopped], statuses);
            Assert.False(tracer.Tracing);
            Assert.Equal(4, settings.LastTraceFileIncrement);
            string[] lines = File.ReadAllLines(Path.Combine(folder, "trace_3.txt"));
            // The file is laid out as a title line from SwName, then WriteHeader's output, the
            // written lines, and a "Trace ended" footer added at stop.
            Assert.StartsWith("Sw - Trace - Date", lines[0]);
            Assert.Equal(["HEADER", "line"], lines[1..3]);
            Assert.StartsWith("Trace ended", lines[3]);
            Assert.Equal(4, lines.Length);
        }
        finally
        {
            tracer.Dispose();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void StopWhileAnotherThreadWritesThrowsNothing()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        var tracer = new TestTracer(new Settings { LastTraceFolderPath = folder });
        try
        {
            // Each round starts a new trace on the same tracer. 100 rounds give the race between
            // StopTrace and a concurrent WriteLine room to show. The test passes when neither side
            // throws.
            for (int i = 0; i < 100; i++)
            {
                tracer.Start();
                bool stopped = false;
                using var writing = new ManualResetEventSlim();
                var writer = Task.Run(() => { while (!Volatile.Read(ref stopped)) { tracer.Write("line"); writing.Set(); } });
                // Waits until the writer has written at least once, so the stop lands while
                // writing goes on.
                writing.Wait();
                tracer.StopTrace();
                // The flag is set only after StopTrace, so the writer keeps writing through the
                // stop. Volatile makes the loop see the change.
                Volatile.Write(ref stopped, true);
                writer.Wait();
            }
        }
        finally
        {
            tracer.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
