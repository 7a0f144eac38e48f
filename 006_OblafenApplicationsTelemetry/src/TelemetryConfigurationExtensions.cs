namespace Oblafen.Applications.Telemetry;

using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Trace;

public static class TelemetryConfigurationExtensions
{
    public static IServiceCollection AddSeqTraceProvider(this IServiceCollection services, string sourceName)
    {
        // The provider is built right away, not when first resolved, and the container then owns
        // and disposes it.
        return services.AddSingleton(TracerProviders.SeqTraceProvider(sourceName));
    }
}
