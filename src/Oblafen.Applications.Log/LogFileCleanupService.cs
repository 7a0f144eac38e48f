/*
 * Removes old log files in the background and reports any failure to observers instead of throwing
 * it. Preload passes the application's log directory, a seven-day age and the "txt" extension to
 * the file service, which does the deletion. If the deletion fails, the error message is logged
 * and a PreLoadingException is pushed into a replay subject. Subscribe hands out that subject, so
 * observers can attach before or after Preload runs. Dispose releases the subject.
 */
using Oblafen.Applications.Files;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Oblafen.Applications.Log
{
    public class LogFileCleanupService : ILogFileCleanupService
    {
        private readonly IApplicationInfo applicationInfo;

        /// <summary>
        /// A replay subject buffers every failure it receives, so an observer that subscribes after
        /// Preload has finished still gets the error.
        /// </summary>
        private readonly ReplaySubject<PreLoadingException> exceptionOccurred;

        private readonly IFileService fileService;

        private readonly ILogger logger = LoggerFactory.GetLogger<LogFileCleanupService>();

        private readonly ITracing tracer = TracingFactory.GetTracer<LogFileCleanupService>();

        private bool disposedValue;

        public LogFileCleanupService(IApplicationInfo applicationInfo, IFileService fileService)
        {
            this.applicationInfo = applicationInfo;
            exceptionOccurred = new ReplaySubject<PreLoadingException>();
            this.fileService = fileService;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public async Task Preload(CancellationToken cancellationToken)
        {
            using Activity? activity = tracer.Start();

            try
            {
                // Seven days; only files with the "txt" extension in the log folder are
                // considered.
                await DeleteOldLogs(applicationInfo, fileService, new TimeSpan(7, 0, 0, 0), cancellationToken);
            }
            catch (Exception e)
            {
                // The error is logged and published rather than rethrown, so the task returned by
                // Preload completes normally even when the deletion fails.
                logger.Error(e.Message);
                exceptionOccurred.OnNext(new PreLoadingException("Deleting old logs failed. See details.", e.Message, e));
            }
        }

        public IDisposable Subscribe(IObserver<PreLoadingException> observer)
        {
            return exceptionOccurred.Subscribe(observer);
        }

        /// <summary>
        /// When disposing is false the subject is left untouched; the flag makes every call after
        /// the first one do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                    exceptionOccurred.Dispose();

                disposedValue = true;
            }
        }

        private static Task DeleteOldLogs(IApplicationInfo applicationInfo,
                                          IFileService fileService,
                                          TimeSpan daysOld,
                                          CancellationToken cancellationToken)
        {
            // The folder and extension the file logger writes to: LocalAppData\<application name>\Logs\*.txt.
            string logPath = applicationInfo.LogDirectoryPath.FullName;

            // The returned task is awaited inside Preload's try block, so a fault from the file
            // service ends up in that catch.
            return fileService.DeleteFileOlderThan(logPath, daysOld, "txt", cancellationToken);
        }
    }
}
