/*
 * Contract for a tracer that writes into a folder, is started and stopped on demand, and publishes
 * its status and elapsed time.
 */
using System;

namespace Oblafen.Applications.Trace;

public interface ITracer
{
	IObservable<TracerStatus> StatusChanged { get; }
	IObservable<TimeSpan> TraceTimeChanged { get; }

	bool Enabled { get; }
	bool FolderTraceCorrect { get; }
	string TracePath { get; set; }
	string TraceTime { get; }
	bool Tracing { get; }

	void StartTrace();
	void StopTrace();
}
