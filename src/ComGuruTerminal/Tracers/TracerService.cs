/*
 * Writes device messages to a trace file through the tracer base class. The file name, program
 * name and extension come from the overridden properties. When automatic tracing is on, the first
 * message starts a trace. Each line is formatted with the current metadata and data format
 * settings, and the header follows the metadata choice. The explicit ITracer members pass straight
 * through to the base class.
 */
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using Oblafen.Applications.Trace;
using System;

namespace ComGuruTerminal.Tracers
{
    public sealed class TracerService : TracerBase, IComTracer
    {
        private readonly TracerSettings settings;

        protected override string FileName => "Device";
        protected override string SwName => "ComGuruTerminal";
        protected override string Extension => "txt";

        public TracerService(TracerSettings settings) : base(settings)
        {
            // The constructor runs inside a ".ctor" span of the tracer inherited from the base
            // class.
            using (tracer.Start(".ctor"))
            {
                this.settings = settings;
            }
        }

        /// <inheritdoc/>
        public new void StartTrace()
        {
            base.StartTrace();
        }

        public void Trace(Message message)
        {
            // While AutoTrace is off, messages are dropped and no trace is started.
            if (!settings.AutoTrace)
            {
                return;
            }

            // A trace starts on demand, so the first message after AutoTrace is turned on opens a
            // new trace.
            if (!Tracing)
            {
                StartTrace();
            }

            // The settings are read on every call, so a change to them affects every line written
            // after it.
            WriteLine(MessageHelper.TraceLine(message, settings.MetadataOptions, settings.DataFormat));
        }

        /// <inheritdoc/>
        protected override void WriteHeader()
        {
            // For example, Both produces "TimeStamp; Direction; Data;". Any value not listed
            // produces an empty string, which is still passed to WriteLine.
            var lineToWrite = settings.MetadataOptions switch
            {
                MetadataOptions.TimeStamp => "TimeStamp; Data;",
                MetadataOptions.Direction => "Direction; Data;",
                MetadataOptions.Both => "TimeStamp; Direction; Data;",
                _ => string.Empty,
            };

            WriteLine(lineToWrite);
        }

        IObservable<TracerStatus> ITracer.StatusChanged => base.StatusChanged;

        IObservable<TimeSpan> ITracer.TraceTimeChanged => base.TraceTimeChanged;

        bool ITracer.Enabled => base.Enabled;

        bool ITracer.FolderTraceCorrect => base.FolderTraceCorrect;

        string ITracer.TracePath { get => base.TracePath; set => base.TracePath = value; }

        string ITracer.TraceTime => base.TraceTime;

        bool ITracer.Tracing => base.Tracing;
    }
}
