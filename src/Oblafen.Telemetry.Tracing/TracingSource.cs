/*
 * Each instance owns its own ActivitySource and names activities without a module prefix.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Oblafen.Telemetry.Tracing;

public class TracingSource : ITracing
{

    private readonly ActivitySource source;

    public TracingSource(string name, string version)
    {
        source = new (name, version);
    }
    public TracingSource(string name) : this(name, "1.0") { }

    public Activity? Start([CallerMemberName]string name = "default")
        => source.StartActivity(name);

    /// <summary>
    /// With caller "Load" and name "Save", the activity is named "Load::Save".
    /// </summary>
    public Activity? Start(string name, [CallerMemberName] string caller = "default")
        => source.StartActivity(caller + "::" +name);
}
