namespace Oblafen.Applications.Telemetry;

using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Trace;
using Oblafen.Telemetry.Tracing;

public static class TelemetryConfigurationExtensions
{
    public static IServiceCollection AddSeqTraceProvider(this IServiceCollection services, string sourceName)
    {
        // Spans of TracingFactory go to the source the provider listens to.
        TracingFactory.SetActivitySource(sourceName, "1.0");
        // The provider is built right away, not when first resolved; the container does not
        // dispose an instance it was handed.
        return services.AddSingleton(TracerProviders.SeqTraceProvider(sourceName));
    }
}
