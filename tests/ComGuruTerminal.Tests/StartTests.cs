using ComGuruTerminal.Dashboards;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Files;
using ComGuruTerminal.Macros;
using ComGuruTerminal.Responses;
using ComGuruTerminal.Timers;
using ComGuruTerminal.Toasts;
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Applications;
using Oblafen.Applications.About;
using Oblafen.Applications.Help;
using Oblafen.Applications.License;
using Oblafen.Telemetry.Tracing;
using TerminalCommons.Licenses;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class StartTests : IDisposable
{
    /// <summary>
    /// Only the user's settings go elsewhere; the defaults and the help are the shipped ones.
    /// </summary>
    private sealed class TempAppInfo(string folder) : ComGuruAppInfo
    {
        public override string UserSettingsPath => Path.Combine(folder, "Settings.json");
    }

    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Only the simple assembly name before the first comma is compared. Inner exceptions are
    /// searched because resolution failures arrive wrapped.
    /// </summary>
    private static bool NeedsWpf(Exception? e) =>
        e != null && (e is FileNotFoundException { FileName: string name } && name.Split(',')[0] is "PresentationCore" or "PresentationFramework" or "WindowsBase" or "System.Xaml" or "System.Windows.Forms"
                      || NeedsWpf(e.InnerException));

    [Fact]
    public void EveryServiceTheAppRegistersResolvesUnlessItNeedsWpf()
    {
        var services = new ServiceCollection();
        List<string> wpfBound = [], failures = [];
        foreach (var register in ServiceConfigurationExtensions.Registrations)
        {
            // A registration that fails for want of WPF is recorded by name, not failed.
            try { register(services); }
            catch (Exception e) when (NeedsWpf(e)) { wpfBound.Add(register.Method.Name); }
        }
        // Registered after the app's own registrations, so this later one is what resolving
        // IApplicationInfo returns.
        services.AddSingleton<IApplicationInfo>(new TempAppInfo(folder));
        // What RegisterCollectionServices registers is missing here, so what needs it is not resolved.
        string[] collections = [nameof(ITimerService), nameof(IMacroService), nameof(IResponseService), nameof(IToastService), nameof(IDashboardService), nameof(IFilePlayerService)];
        try
        {
            using (var provider = services.BuildServiceProvider())
            {
                // Open generic types cannot be resolved directly. Distinct keeps a type registered
                // twice from being tried twice.
                foreach (Type type in services.Select(d => d.ServiceType).Where(t => !t.IsGenericTypeDefinition).Distinct())
                {
                    try { provider.GetService(type); }
                    catch (Exception e) when (!NeedsWpf(e) && !collections.Any(c => e.Message.Contains($".{c}'"))) { failures.Add($"{type}: {e.Message}"); }
                    catch (Exception) { }
                }

                // Exactly one registration method may depend on WPF.
                Assert.Equal(["RegisterCollectionServices"], wpfBound);
                Assert.Empty(failures);
                Assert.IsType<DeviceManager>(provider.GetService<IDeviceManager>());
                // Both license interfaces must resolve to the same instance.
                Assert.Same(provider.GetService<ILicenseServiceForTerminal>(), provider.GetService<ILicenseService>());
                var about = provider.GetRequiredService<AboutViewModel>();
                Assert.Equal(("ComGuru Terminal", "Freeware License"), (about.Name, about.LicenseInfo));
                Assert.Equal("Help", provider.GetRequiredService<HelpViewModel>().File.Name);
            }
            // Settings are saved where the application info says.
            Assert.True(File.Exists(Path.Combine(folder, "Settings.json")));
        }
        finally { TracingFactory.SetActivitySource("O.Applications.Default", "1.0"); }
    }
}
