/*
 * Writes a trace file line by line and reports its state through observables. StartTrace opens a
 * new file in TracePath, writes a date line and the subclass header, then starts a one-second
 * timer whose ticks refresh the elapsed time. StopTrace stops the timer, appends an end line and
 * closes the file. Every write goes through WriteLine under one lock, which guards the shared
 * stream, encoder and builder. Settings supply the folder, the naming policy and a file counter
 * that advances on each start.
 */
using System;
using System.Buffers;
using System.Globalization;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Timers;
using Oblafen.Files;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;

namespace Oblafen.Applications.Trace;

public abstract class TracerBase : IDisposable
{
	protected FileStream? textStream;
	protected DateTime traceStart;
	protected readonly ILogger logger;
	protected readonly ITracing tracer;
	private readonly ITracerSettings settings;
	private readonly Encoder utf8Encoder = Encoding.UTF8.GetEncoder();
	private readonly Lock locker = new Lock();
	/// <summary>
	/// Starts as Stopped, so a new subscriber gets the current status at once.
	/// </summary>
	private readonly BehaviorSubject<TracerStatus> status = new BehaviorSubject<TracerStatus>(TracerStatus.Stopped);
	private readonly BehaviorSubject<TimeSpan> traceTime = new BehaviorSubject<TimeSpan>(TimeSpan.Zero);
	/// <summary>
	/// Fires about every 1000 ms on a thread-pool thread; TickIncrement is attached once, in the
	/// constructor.
	/// </summary>
	private readonly System.Timers.Timer updateTimer = new System.Timers.Timer(1000);
	private readonly StringBuilder stringBuilder = new StringBuilder();
	private bool disposedValue;

	/// <summary>
	/// The filename of the log file.
	/// </summary>
	protected abstract string FileName { get; }

	protected abstract string SwName { get; }

	protected abstract string Extension { get; }

	/// <summary>
	/// Checks the folder on every read, so the result follows the file system rather than the state
	/// at the last start.
	/// </summary>
	public bool Enabled => Directory.Exists(TracePath);

	public bool FolderTraceCorrect => Directory.Exists(TracePath);

	public IObservable<TracerStatus> StatusChanged
	{
		get
		{
			return status.AsObservable();
		}
	}

	public string TracePath
	{
		get
		{
			return settings.LastTraceFolderPath;
		}
		set
		{
			settings.LastTraceFolderPath = value;
		}
	}

	public IObservable<TimeSpan> TraceTimeChanged
	{
		get
		{
			return traceTime.AsObservable();
		}
	}

	public string TraceTime { get; private set; } = "0:00:00";

	public bool Tracing { get; private set; }

	/// <summary>
	/// Each read has a side effect: with the stored counter at 4, it returns 4 and saves 5.
	/// </summary>
	protected int Incrementor
	{
		get
		{
			int lastTraceFileIncrement = settings.LastTraceFileIncrement;
			settings.LastTraceFileIncrement = lastTraceFileIncrement + 1;
			return lastTraceFileIncrement;
		}
	}

	protected TracerBase(ITracerSettings settings)
	{
		// Logger and tracing are assigned before the first tracer.Start, which needs them.
		this.logger = LoggerFactory.GetLogger(GetType());
		this.tracer = TracingFactory.GetTracer(GetType());
		using (this.tracer.Start(".ctor"))
		{
			this.settings = settings;
			this.LoadLastConfig();
			this.updateTimer.Elapsed += TickIncrement;
		}
	}

	public void Dispose()
	{
		using (this.tracer.Start("Dispose"))
		{
			this.Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}

	public virtual void StopTrace()
	{
		using (this.tracer.Start("StopTrace"))
		{
			this.updateTimer.Stop();
			this.TraceTime = "0:00:00";
			this.Tracing = false;
			this.CompleteTraceFile();
			this.logger.Information("Trace stopped");
			this.status.OnNext(TracerStatus.Stopped);
		}
	}

	protected void StartTrace()
	{
		using (this.tracer.Start("StartTrace"))
		{
			// Order matters: the stream must be open before WriteHeader runs, because WriteLine
			// drops lines while the stream is null, and the timer starts only once the file is
			// ready.
			this.PrepareLogFile(TracePath);
			this.WriteHeader();
			this.PrepareTimer();
			this.Tracing = true;
			this.logger.Information("Trace started. Destination: " + TracePath);
			this.status.OnNext(TracerStatus.Running);
		}
	}

	protected void WriteLine(string traceLine)
	{
		using Lock.Scope scope = this.locker.EnterScope();
		this.stringBuilder.Clear().Append(traceLine).AppendLine();
		foreach (ReadOnlyMemory<char> chunk in this.stringBuilder.GetChunks())
		{
			using IMemoryOwner<byte> memoryOwner = MemoryPool<byte>.Shared.Rent(Encoding.UTF8.GetMaxByteCount(chunk.Length));
			// flush: false keeps a high surrogate that ends a chunk for the next one; the line ends
			// with a newline, so nothing is left over after the last chunk. The rented buffer is sized
			// for the worst case, e.g. 10 chars need at most 33 bytes.
			int byteCount = this.utf8Encoder.GetBytes(chunk.Span, memoryOwner.Memory.Span, flush: false);
			// With no open stream, the line is dropped silently.
			this.textStream?.Write(memoryOwner.Memory.Span.Slice(0, byteCount));
		}
		this.textStream?.Flush();
	}

	protected abstract void WriteHeader();

	private void CompleteTraceFile()
	{
		// Closed and nulled under the lock (WriteLine re-enters it), so no writer meets a closed stream.
		using Lock.Scope scope = this.locker.EnterScope();
		// en-US formatting keeps the date layout the same whatever the machine's culture.
		this.WriteLine("Trace ended " + DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("en-US")));
		this.textStream?.Close();
		this.textStream = null;
	}

	private void Dispose(bool disposing)
	{
		if (!this.disposedValue)
		{
			// Only a running tracer is stopped; the subjects and the timer are disposed either way.
			if (disposing)
			{
				// StopTrace runs before the subjects are disposed, since OnNext on a disposed
				// subject throws.
				if (this.Tracing)
					this.StopTrace();
				this.status.Dispose();
				this.traceTime.Dispose();
				this.updateTimer.Dispose();
			}
			this.disposedValue = true;
			this.logger.Information("Trace service disposed");
		}
	}

	private void LoadLastConfig()
	{
		try
		{
			// Any exception from reading the settings is logged as a warning rather than failing
			// construction.
			this.TracePath = this.settings.LastTraceFolderPath;
		}
		catch (Exception ex)
		{
			this.logger.Warning("Unable to load settings of " + this.SwName + " tracer. Details: " + ex.Message);
		}
	}

	private void PrepareLogFile(string folderPath)
	{
		using (tracer.Start("PrepareLogFile")) {
			// Incrementor is read here as an argument, so the counter advances even if creating
			// the file then fails.
			string filePath = new FileNameSource(
				folderPath,
				FileName,
				Extension,
				settings.TraceFileNamingPolicy,
				settings.Format,
				Incrementor).GetFilePath();
			// FileMode.Create overwrites a file of the same name; FileShare.Read lets other
			// processes read it during tracing.
			textStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read);
			WriteLine(SwName + " - Trace - Date " + DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("en-US")));
		}
	}

	private void PrepareTimer()
	{
		// Elapsed time is measured from here, after the file and header are written.
		this.traceStart = DateTime.Now;
		this.updateTimer.Start();
	}

	private void TickIncrement(object? sender, EventArgs e)
	{
		TimeSpan timeSpan = DateTime.Now - this.traceStart;
		// TotalHours keeps whole days, so 25 hours 3 minutes 4 seconds shows as "25:03:04".
		this.TraceTime = $"{(int)timeSpan.TotalHours}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
		// Subscribers get the raw TimeSpan, while TraceTime holds the formatted text.
		this.traceTime.OnNext(timeSpan);
	}
}
