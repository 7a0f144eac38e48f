/*
 * Builds OpenTelemetry tracer providers that record spans only from the named activity source and
 * tag them with a service resource of the same name. One variant writes spans to the console; the
 * other also sends them over OTLP to a local Seq endpoint and traces outgoing HttpClient calls.
 */
using System;
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace Oblafen.Applications.Telemetry;

public static class TracerProviders
{
    public static TracerProvider ConsoleTraceProvider(string sourceName)
    {
        var resources = ResourceBuilder.CreateDefault()
            .AddService(sourceName);

        var builder = Sdk.CreateTracerProviderBuilder()
            .AddSource(sourceName)
            .SetResourceBuilder(resources);

        return builder.AddConsoleExporter()
            .Build();
    }

    public static TracerProvider SeqTraceProvider(string sourceName)
    {
        var resources = ResourceBuilder.CreateDefault()
            .AddService(sourceName);

        var builder = Sdk.CreateTracerProviderBuilder()
            .AddSource(sourceName)
            .SetResourceBuilder(resources);

        // Both exporters receive every span, so the Seq export adds to the console output and does
        // not replace it.
        return builder
            .AddSeqExporter()
            .AddHttpClientInstrumentation()
            .AddConsoleExporter()
            .Build();
    }

    private static TracerProviderBuilder AddSeqExporter(this TracerProviderBuilder builder)
    {
        return builder.AddOtlpExporter(opt =>
        {
            // The full traces path is given because, with HttpProtobuf, an endpoint set in code is
            // used as written and v1/traces is not appended.
            opt.Endpoint = new Uri("http://localhost:5341/ingest/otlp/v1/traces");
            opt.Protocol = OtlpExportProtocol.HttpProtobuf;
        });
    }
}
