using Microsoft.Extensions.DependencyInjection;
using Oblafen.Applications.Telemetry;
using Oblafen.Telemetry.Tracing;
using OpenTelemetry.Trace;

namespace ComGuruTerminal.Tests;

// The activity source is global, and StartTests sets it too.
[Collection("Log")]
public class TelemetryTests
{
    [Fact]
    public void SeqTraceProviderRecordsSpansStartedThroughTracingFactory()
    {
        // A unique source name keeps spans from other tests out of this provider.
        string source = "Telemetry.Tests." + Guid.NewGuid().ToString("N");
        using var provider = new ServiceCollection().AddSeqTraceProvider(source).BuildServiceProvider()
            .GetRequiredService<TracerProvider>();
        try
        {
            using var span = TracingFactory.GetTracer("Module").Start("Span", "Test");
            Assert.Equal(source, span?.Source.Name);
            // A span is only recorded because this provider listens to the source.
            Assert.True(span!.Recorded);
        }
        finally { TracingFactory.SetActivitySource("O.Applications.Default", "1.0"); }
    }
}
