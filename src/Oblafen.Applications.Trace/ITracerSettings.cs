/*
 * Settings a tracer reads and writes: target folder, file naming policy and format, and a running
 * file counter.
 */
using Oblafen.Files;

namespace Oblafen.Applications.Trace;

public interface ITracerSettings
{
	string LastTraceFolderPath { get; set; }
	FileNamingPolicy TraceFileNamingPolicy { get; set; }
	int LastTraceFileIncrement { get; set; }
	string Format { get; set; }
}
