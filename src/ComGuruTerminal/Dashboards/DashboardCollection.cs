using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using TerminalCommons.Objects;

namespace ComGuruTerminal.Dashboards;

/// <summary>
/// Dashboard tiles saved to "dashboard.json"; each received message is offered to every tile,
/// which takes its number out of the text by its pattern.
/// </summary>
public sealed class DashboardCollection : ReceivingObjectCollection<RegexDashBoardItem>, IDashboardService
{
    private readonly IDisposable deviceManagerSubscription;

    protected override string ConfigFileName => "dashboard.json";

    public DashboardCollection(IDeviceManager deviceManager, IJsonService jsonService, ISettingsService<DashboardCollection> settings)
        : base(jsonService, settings)
    {
        deviceManagerSubscription = deviceManager.Subscribe(DeviceManager_MessageReceived);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            deviceManagerSubscription.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Only what the device sends is shown, not what this terminal sent.
    /// </summary>
    private void DeviceManager_MessageReceived(Message e)
    {
        if (e.Type != MessageType.Incoming)
        {
            return;
        }

        // A copy, so a tile added meanwhile cannot break the enumeration.
        this.ToList().ForEach(x => x.TryDisplay(e.Text));
    }
}
