using ComGuruTerminal.Messages;
using Oblafen.Applications.Trace;

namespace ComGuruTerminal.Tracers;

/// <summary>
/// Auto trace of the terminal: every message handed here is written to the trace file.
/// </summary>
public interface IComTracer : ITracer
{
    void Trace(Message message);
}
