/*
 * Shows a WPF splash window while preload tasks run, and can first check an MSI deployment for an
 * update. The constructor builds the window once and, only when a deployment address is set,
 * builds the deployment. ShowSplashScreen takes the update path or the plain path, and returns
 * false only when shutdown is requested or an error occurs. Trace-level log messages are shown as
 * the splash text.
 */
using Oblafen.Log;
using Oblafen.Msi;
using Oblafen.Telemetry.Tracing;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Oblafen.Applications.SplashScreen
{
    public sealed class SplashScreenService<T> : ISplashScreenService where T : class
    {
        private readonly ApplicationInfo applicationInfo;
        private readonly MsiDeployment<T> deployment;

        private readonly ILogger logger;
        private readonly ITracing tracer;

        /// <summary>
        /// Created once in the constructor and reused by every show and by Log.
        /// </summary>
        private SplashWindow splashWindow;

        public SplashScreenService(IApplicationInfo appInfo)
        {
            logger = LoggerFactory.GetLogger(GetType());
            tracer = TracingFactory.GetTracer(GetType());

            using var activity = tracer.Start();

            applicationInfo = appInfo.GetApplicationInfo();

            this.splashWindow = new(applicationInfo);

            try
            {
                // If this throws, deployment stays null and update checks later report no update
                // instead of failing. Without an update address (a copy not installed) there is
                // no deployment and nothing to report.
                if (!string.IsNullOrEmpty(appInfo.DeploymentUrl))
                {
                    this.deployment = new(appInfo.GetDeploymentBaseUrl());
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error occurred during deployment initialization due to: \n\t" + ex.Message + ".");
            }
        }

        public SplashScreenService() : this(new DummyAppInfo())
        {
            logger.Warning("Debug mode: using default constructor.");
        }

        ~SplashScreenService()
        {
            Dispatcher.CurrentDispatcher.Invoke(() => logger.Trace("Service closed."));
        }

        public void Log(Level level, string module, string message, object[] args)
        {
            // All other levels are dropped here.
            if(level == Level.Trace)
            {
                // SetText touches the window, so it runs on the application dispatcher, and Invoke
                // blocks the caller until it completes.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.splashWindow.SetText(message.TryFormat(args));
                });
            }
        }

        public async Task<bool> ShowSplashScreen(bool requireUpdate, params Task[] preloadTasks)
        {
            using var activity = tracer.Start();

            try
            {
                // One source is shared by the update check, the window and any later update, so
                // its token reaches all of them.
                CancellationTokenSource cts = new();
                var result = requireUpdate switch
                {
                    true => await SplashShowUpdate(cts, preloadTasks),
                    _ => await this.splashWindow.ShowAsync(true, Task.FromResult(false), cts, preloadTasks)
                };
                // UpdateSkipped, UpdateRequested and NoUpdateAvailable all give true; only
                // ShutdownRequested gives false.
                return result != SplashResult.ShutdownRequested;
            }
            catch (Exception ex)
            {
                logger.Error("Error occurred during showing a splash screen due to: \n\t" + ex.Message + ".");
                // Failures in either path, including the update itself, are treated like a
                // shutdown request.
                return false;
            }
        }

        private async Task<SplashResult> SplashShowUpdate(CancellationTokenSource cts, Task[] preloadTasks)
        {
            using var activity = tracer.Start();

            // No deployment was created in the constructor, so the splash only runs the preload tasks.
            if(deployment == null)
            {
                return await this.splashWindow.ShowAsync(true, Task.FromResult(false), cts, preloadTasks);
            }

            // The window gets the pending check task with skipping allowed.
            var result = await this.splashWindow.ShowAsync(true, deployment.CheckForUpdate(cts.Token), cts, preloadTasks);

            // The original result is still returned after the update finishes, so the caller sees
            // true.
            if(result == SplashResult.UpdateRequested)
            {
                await Update(deployment, cts);
            }

            return result;
        }
        
        private async Task Update(MsiDeployment<T> deployment, CancellationTokenSource cts)
        {
            using var activity = tracer.Start();

            // CheckAndUpdate gets a callback that shows a fresh splash for the task it supplies,
            // with skipping disallowed.
            await deployment.CheckAndUpdate(t => Splash.Show(applicationInfo, false, t, cts), cts.Token);
        }
    }
}
