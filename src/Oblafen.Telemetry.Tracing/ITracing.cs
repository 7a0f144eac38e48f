/*
 * Contract for starting a possibly null Activity; the compiler supplies the caller's member name.
 */
namespace Oblafen.Telemetry.Tracing;

using System.Diagnostics;
using System.Runtime.CompilerServices;

public interface ITracing
{
    Activity? Start([CallerMemberName] string name = "default");
    Activity? Start(string name, [CallerMemberName] string caller = "default");
}
