/*
 * Hands out ITracing proxies that prefix activity names with a module name and start them from one
 * static ActivitySource. Proxies read that field at each call, so SetActivitySource redirects
 * earlier proxies too.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Oblafen.Telemetry.Tracing;

public static class TracingFactory
{
    /// <summary>
    /// Shared by all proxies; StartActivity returns null while no listener samples this source.
    /// </summary>
    static private ActivitySource activitySource = new ActivitySource("O.Applications.Default");

    public static ITracing GetTracer<TModule>() => new TracingProxy<TModule>();
    public static ITracing GetTracer(Type module) => new TracingProxy(module.FullName ?? module.Name);
    public static ITracing GetTracer(string module) => new TracingProxy(module);


    /// <summary>
    /// Only later Start calls see the new source; activities already started keep the old one.
    /// </summary>
    public static void SetActivitySource(string name, string version) 
        => activitySource = new ActivitySource(name, version);

    internal static Activity? Start(string name)
        => activitySource.StartActivity(name);

}

public sealed class TracingProxy : ITracing
{
    private readonly string module;

    internal TracingProxy(string module)
    {
        this.module = module;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Activity? Start(string name) => TracingFactory.Start(module + "::" + name);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Activity? Start(string name, string caller) => TracingFactory.Start($"{module}::{caller}::{name}");
}

public sealed class TracingProxy<T> : ITracing<T>, ITracing
{
    private readonly string module;

    public TracingProxy() { module = typeof(T).FullName ?? typeof(T).Name;  }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Activity? Start(string name) => TracingFactory.Start(module + "::" + name);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Activity? Start(string name, string caller) => TracingFactory.Start($"{module}::{caller}::{name}");
}
