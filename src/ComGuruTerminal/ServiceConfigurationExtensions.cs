/*
 * Builds the application's dependency-injection container by running a fixed sequence of
 * registration groups over one service collection. The groups cover logging and tracing,
 * application information, device and business logic, collections, the layers under the settings,
 * the settings themselves, and finally the auto-configurable view models. The window-related group
 * stays outside that sequence and must be applied to the collection separately. Most services are
 * singletons, so one instance is shared by everything in the container. File, JSON and generic
 * settings services, the about view model, the issue form and the driver check are transient and
 * are built anew on each resolve.
 */
using CommonNet.DependencyInjection;
using ComGuruTerminal.Macros;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Timers;
using ComGuruTerminal.VirtualDevices;
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Applications;
using Oblafen.Applications.About;
using Oblafen.Applications.Files;
using Oblafen.Applications.Help;
using Oblafen.Applications.Json;
using Oblafen.Applications.License;
using Oblafen.Applications.Log;
using Oblafen.Applications.Settings;
using Oblafen.Applications.SplashScreen;
using Oblafen.Applications.Telemetry;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.Terminals.History;
using Oblafen.Applications.ViewModels;
using TerminalCommons.Licenses;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Files;
using ComGuruTerminal.Responses;
using ComGuruTerminal.Dashboards;
using ComGuruTerminal.Toasts;
using Gestures = Oblafen.Applications.ControlObjects.Gestures;
using ComGuruTerminal.Terminal;
using ComGuruTerminal.Tracers;
using Oblafen.Applications.UsbNotifying;

namespace ComGuruTerminal
{
    /// <summary>
    /// Each group can be called on its own, for example to build a container that leaves some
    /// groups out, because every group returns the collection it was given.
    /// </summary>
    internal static class ServiceConfigurationExtensions
    {
        /// <summary>
        /// Every registration of the application but <see cref="RegisterWindowServices"/>, in order.
        /// </summary>
        internal static readonly Func<IServiceCollection, IServiceCollection>[] Registrations =
        [
            RegisterLoggingAndTracingServices,
            RegisterInformationServices,
            RegisterBusinessLogicServices,
            RegisterCollectionServices,
            RegisterUnderlyingSettingServices,
            RegisterSettingServices,
            ViewModelsConfiguration.RegisterAutoConfigurables,
        ];

        internal static IServiceCollection RegisterServices(this IServiceCollection services)
        {
            // Groups run in array order. The value each group returns is dropped, since the calls
            // change the collection in place.
            foreach (var register in Registrations)
            {
                register(services);
            }

            return services;
        }

        /// <summary>
        /// The trace provider receives the namespace name, "ComGuruTerminal", as its name.
        /// </summary>
        internal static IServiceCollection RegisterLoggingAndTracingServices(this IServiceCollection services) => services
            .ConfigureLoggingServices()
            .ConfigureLogViewServices()
            .AddSeqTraceProvider(nameof(ComGuruTerminal));

        /// <summary>
        /// The about view model is transient, so every resolve gets a fresh one, while the about
        /// service behind it is shared.
        /// </summary>
        internal static IServiceCollection RegisterInformationServices(this IServiceCollection services) => services
            .AddSingleton<IAboutService, AboutService>()
            .AddTransient<AboutViewModel>()
            .AddSingleton<IApplicationInfo, ComGuruAppInfo>()
            .ConfigureHelpServices();

        /// <summary>
        /// The registrations that name a WPF type, kept apart so the others can be built where WPF
        /// does not run.
        /// </summary>
        internal static IServiceCollection RegisterWindowServices(this IServiceCollection services) => services
            .AddTransient<ReportIssueForm>()
            .ConfigureSplashScreenService<App>();

        /// <summary>
        /// The three-argument form names two service types for one license implementation, so code
        /// asking for either interface is served by the same class.
        /// </summary>
        internal static IServiceCollection RegisterBusinessLogicServices(this IServiceCollection services) => services
                    .AddSingleton<IUsbNotifyingService, UsbNotifyingService>()
            .AddSingleton<IDeviceManager, DeviceManager>()
            .AddSingleton<IVirtualDeviceService, VirtualDeviceService>()
            .AddSingleton<ILicenseServiceForTerminal, ILicenseService, LicenseServiceForTerminal>()
            .AddSingleton<IStringHistoryProvider, CommandHistoryWithSetting>()
            .AddSingleton<IComTracer, TracerService>()
            .AddTransient<FTDIDriversCheckService>();

        /// <summary>
        /// Timers and macros are each also named under the gesture controller interface. A consumer
        /// of that interface therefore has two implementations registered for it.
        /// </summary>
        internal static IServiceCollection RegisterCollectionServices(this IServiceCollection services) => services
            .AddSingleton<ITimerService, Gestures.IGestureController, TimersCollection>()
            .AddSingleton<IMacroService, Gestures.IGestureController, MacrosCollection>()
            .AddSingleton<IResponseService, AutoResponseCollection>()
            .AddSingleton<IToastService, ToastCollection>()
            .AddSingleton<IDashboardService, DashboardCollection>()
            .AddSingleton<IFilePlayerService, FilePlayerCollection>();

        /// <summary>
        /// The open generic registration maps every closed ISettingsService&lt;T&gt; to
        /// SettingsService&lt;T&gt; and builds a new one per resolve. Only the JSON setting service
        /// under it is shared.
        /// </summary>
        internal static IServiceCollection RegisterUnderlyingSettingServices(this IServiceCollection services) => services
            .AddTransient<IFileService, FileService>()
            .AddTransient<IJsonService, JsonService>()
            .AddSingleton<IJsonSettingService, JsonSettingService>()
            .AddTransient(typeof(ISettingsService<>), typeof(SettingsService<>));

        /// <summary>
        /// TerminalViewSettings is named twice: once under IMessageViewSettings and once as itself.
        /// </summary>
        internal static IServiceCollection RegisterSettingServices(this IServiceCollection services) => services
            .AddSingleton<MainViewSettings>()
            .AddSingleton<RestoreBounds>()
            .AddSingleton<FileExportSettings>()
            .AddSingleton<ComGuruSettings>()
            .AddSingleton<TracerSettings>()
            .AddSingleton<IMessageViewSettings, TerminalViewSettings, TerminalViewSettings>()
            .AddSingleton<IStringHistorySettings, StringHistorySettings>();
    }
}
