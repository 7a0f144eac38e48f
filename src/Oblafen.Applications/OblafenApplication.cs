/*
 * Base WPF application that builds its dependency injection container in the constructor. On
 * Startup it gives the container to ViewModelProvider and Ioc, registers loggers, installs the
 * global exception handlers and then runs the derived AppStartup. The preload helpers resolve the
 * requested services that implement IPreLoadable and run them one by one or all at once. Each
 * PreLoadingException is added to a shared failure count and text log. EvaluateErrors then throws
 * a single summary exception if any failure has been recorded. That count and log are never reset,
 * so failures from an earlier preload call are reported again by later ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Log;
using Oblafen.Log.Windows;
using Oblafen.Telemetry.Tracing;

namespace Oblafen.Applications
{
    public abstract class OblafenApplication : Application
    {
        protected readonly ILogger logger = LoggerFactory.GetLogger<OblafenApplication>();

        protected readonly ITracing tracer = TracingFactory.GetTracer<OblafenApplication>();

        private readonly List<IDisposable> loadingDisposables = [];

        /// <summary>
        /// Number of failed preloads recorded by ExceptionOccurred; EvaluateErrors checks it
        /// against zero.
        /// </summary>
        int exceptionCounter;

        /// <summary>
        /// Failure text built up by ExceptionOccurred and shown in the summary from EvaluateErrors.
        /// </summary>
        string errorLog = string.Empty;

        public IServiceProvider Services { get; protected set; }

        /// <summary>
        /// The delegate registers all services, and the provider is built at once so it is ready
        /// before Startup fires.
        /// </summary>
        protected OblafenApplication(Action<IServiceCollection> services)
        {
            ServiceCollection collection = new();
            services(collection);
            this.Services = collection.BuildServiceProvider();
            Startup += App_Startup;
        }

        /// <summary>
        /// Throws if T is not registered, unlike the Services.GetService calls in the preload
        /// helpers, which return null.
        /// </summary>
        public T GetService<T>() where T : notnull => Services.GetRequiredService<T>();

        protected void App_Startup(object sender, StartupEventArgs e)
        {
            // Must run before any XAML resolves view models, or ViewModelProvider falls back to
            // parameterless constructors.
            ViewModelProvider.SetServiceProvider(Services);
            Ioc.Default.ConfigureServices(Services);
            // Resolves IApplicationInfo and WpfQueueLogger, so both must be registered or startup
            // throws here.
            SetLoggers();
            this.DispatcherUnhandledException += DispatcherUnhandledExceptionHandler;
            TaskScheduler.UnobservedTaskException += UnobservedTaskExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            Application.Current.Exit += Current_Exit;
            // Invoke returns once AppStartup reaches its first incomplete await; the rest of that
            // method continues on the dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return AppStartup(CancellationToken.None);
            });
        }

        protected abstract Task AppStartup(CancellationToken cancellationToken);

        /// <summary>
        /// Sets up loggers for application.
        /// </summary>
        protected virtual void SetLoggers()
        {
            // LogFilePath was fixed when the application info was built, so this logger writes to
            // that one timestamped file.
            IApplicationInfo appInfo = GetService<IApplicationInfo>();
            // Basic loggers are configured with the logging services (ConfigureLoggingServices).
            LoggerFactory.AddLogger(new FileLogger(appInfo.LogFilePath.FullName));
            LoggerFactory.AddLogger(GetService<WpfQueueLogger>());
            // Enable all loggers for easier debbuging when debugger attached.
            if (Debugger.IsAttached)
            {
                LoggerFactory.GlobalThreshold = Level.Trace;
            }
            logger.Information("Loggers has been initialized.");
        }

        /// <summary>
        /// Method to preload service of given type.
        /// </summary>
        /// <param name="interfaces">Types of services to be preloaded.</param>
        protected async Task TryPreloadServices(CancellationToken cancellationToken, params Type[] interfaces)
        {
            // Types that are unregistered or don't implement IPreLoadable are skipped. A
            // PreLoadingException does not stop the loop; any other exception propagates and skips
            // EvaluateErrors.
            foreach (Type item in interfaces)
            {
                if (Services.GetService(item) is IPreLoadable service)
                {
                    Activity? activity = tracer.StartMethodActivity($"Preloading of {item.Name}");
                    try
                    {
                        await service.Preload(cancellationToken).ConfigureAwait(true);
                        tracer.TraceSuccess(activity);
                    }
                    catch (PreLoadingException loadingException)
                    {
                        tracer.TraceException(activity, loadingException);
                        ExceptionOccurred(loadingException);
                    }
                }
            }
            // Throws if this call, or any earlier one, recorded a failure.
            EvaluateErrors();
        }

        protected async Task TryPreloadServicesParallel(CancellationToken cancellationToken, params Type[] interfaces)
        {
            List<IPreLoadable> services = [];
            foreach (Type item in interfaces)
            {
                if (Services.GetService(item) is IPreLoadable service)
                {
                    services.Add(service);
                }
            }

            Activity? activity = tracer.StartMethodActivity("Parallel preloading of services");
            // WhenAll enumerates the Select at once, so every preload starts before the await.
            // Keeping the task lets the catch read every inner exception.
            Task preloads = Task.WhenAll(services.Select(service => service.Preload(cancellationToken)));
            try
            {
                // The catch matches only when the first rethrown failure is a PreLoadingException;
                // otherwise the exception propagates and EvaluateErrors is skipped.
                await preloads.ConfigureAwait(true);
                tracer.TraceSuccess(activity);
            }
            catch (PreLoadingException loadingException)
            {
                tracer.TraceException(activity, loadingException);
                // The await rethrows only the first failure; the task holds every one, so each
                // failed service is counted.
                preloads.Exception!.InnerExceptions.OfType<PreLoadingException>().ToList().ForEach(ExceptionOccurred);
            }
            EvaluateErrors();
        }

        /// <summary>
        /// Disposing the built provider also disposes the disposable services it created.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            logger.Trace("Shutting down application.");
            Application.Current.Exit -= Current_Exit;
            (Services as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Marking the exception handled keeps the application running after a UI-thread exception,
        /// which is logged as critical.
        /// </summary>
        private void DispatcherUnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string exText = e.Exception != null ? e.Exception!.Message : "Unknown exception occurred in UI thread.";
            logger.Critical("Unhandled exception in UI thread: " + exText, e.Exception?.Message);
            e.Handled = true;
        }

        /// <summary>
        /// With two failures the summary reads "2 services failed:" followed by errorLog; with one
        /// it reads "1 service failed:".
        /// </summary>
        private void EvaluateErrors()
        {
            if (exceptionCounter > 0)
            {
                string plural = (exceptionCounter == 1) ? string.Empty : "s";
                string originalMessage = "Some services failed to preload. " +
                                                "\nApplication is going shutdown. " +
                                                "\nPlease check log for details:";
                string messageBoxMessage = $"{exceptionCounter} service{plural} failed:{errorLog}";
                logger.Warning(originalMessage, new MessageBoxException(messageBoxMessage));
                // The message goes into Message and the per-service summary into Details.
                throw new PreLoadingException(originalMessage, messageBoxMessage);
            }
        }

        /// <summary>
        /// For message "M" and Details "a\n\n b " this appends "\n\nM\n\ta\n\tb": blank lines are
        /// dropped and each line is trimmed.
        /// </summary>
        private void ExceptionOccurred(PreLoadingException e)
        {
            exceptionCounter++;
            errorLog += "\n\n" + e.Message;
            foreach (string item in e.Details.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                errorLog += "\n\t" + item.Trim();
            }
        }

        /// <summary>
        /// Only logs; this event cannot keep the process from ending.
        /// </summary>
        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            string exText = e.ExceptionObject is Exception ex ? ex.Message : "Unknown exception occurred.";
            logger.Critical("Unhandled exception in non-UI thread: " + exText);
        }

        private void UnobservedTaskExceptionHandler(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            string exText = e.Exception != null ? e.Exception!.Message : "Unknown exception occurred in unobserved task.";
            logger.Critical("Unobserved task exception: " + exText, e.Exception?.Message);
            // Marks the exception as observed so the runtime does not escalate it.
            e.SetObserved();
        }
    }
}
