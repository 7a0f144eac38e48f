/*
 * States a tracer reports: stopped, running or paused.
 */
namespace Oblafen.Applications.Trace;

public enum TracerStatus
{
	Stopped,
	Running,
	Paused
}
