namespace Oblafen.Telemetry.Tracing;

/// <summary>
/// A tracer whose span names carry the module <typeparamref name="T"/>.
/// </summary>
public interface ITracing<T> : ITracing
{
}
