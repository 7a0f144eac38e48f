using System.Windows;
using ComGuruTerminal.Dashboards;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Responses;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Toasts;
using Oblafen.Applications;
using Oblafen.Applications.Log;
using Oblafen.Applications.Settings;
using Oblafen.Applications.SplashScreen;
using Oblafen.Log;
using Oblafen.Log.Windows;

namespace ComGuruTerminal
{
    /// <summary>
    /// Builds the services, shows the splash screen while the services preload, then the main
    /// window.
    /// </summary>
    public partial class App : OblafenApplication
    {
        public App() : base(services => services.RegisterServices().RegisterWindowServices())
        {
        }

        protected override async Task AppStartup(CancellationToken cancellationToken)
        {
            try
            {
                ISplashScreenService splash = GetService<ISplashScreenService>();
                // The splash shows the trace messages written while preloading.
                LoggerFactory.AddLogger(splash);
                bool start = await splash.ShowSplashScreen(true, TryPreloadServices(cancellationToken,
                                                                                    typeof(ILogFileCleanupService),
                                                                                    typeof(FTDIDriversCheckService)));
                LoggerFactory.RemoveLogger(splash);
                if (!start)
                {
                    Shutdown();
                    return;
                }

                // The collections fed by received data take it from the start, not only once their
                // page has been opened.
                GetService<IDashboardService>();
                GetService<IResponseService>();
                GetService<IToastService>();
                MainWindow = new MainWindow(GetService<MainViewModel>(), GetService<MainViewSettings>(), GetService<RestoreBounds>());
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                MainWindow.Show();
            }
            catch (Exception ex)
            {
                // Without a window the application would stay open unseen.
                logger.Critical("Start failed.", new MessageBoxException(ex.Message));
                Shutdown(1);
            }
        }
    }
}
