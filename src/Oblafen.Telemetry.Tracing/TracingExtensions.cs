using System.Diagnostics;

namespace Oblafen.Telemetry.Tracing;

public static class TracingExtensions
{
    public static Activity? StartMethodActivity(this ITracing tracer, string name) => tracer.Start(name);

    /// <summary>
    /// Disposing ends the activity, so it must not be used after either Trace call. A null activity
    /// is ignored.
    /// </summary>
    public static void TraceSuccess(this ITracing tracer, Activity? activity)
    {
        activity?.SetStatus(ActivityStatusCode.Ok);
        activity?.Dispose();
    }

    public static void TraceException(this ITracing tracer, Activity? activity, Exception exception)
    {
        activity?.SetStatus(ActivityStatusCode.Error, exception.Message);
        activity?.AddException(exception);
        activity?.Dispose();
    }
}
