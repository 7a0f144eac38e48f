/*
 * Keeps the auto response rules as a collection and feeds them received text. The constructor
 * subscribes to the device manager's messages, and each incoming message is checked against every
 * enabled rule. Dispose with disposing true ends that subscription before the base cleanup runs.
 * The explicit interface members forward to the base collection's own members.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using System.Reactive.Linq;

namespace ComGuruTerminal.Responses;

public sealed class AutoResponseCollection : SendingObjectCollection<string, AutoResponse>, IResponseService
{
    private readonly IDisposable deviceManagerSubscription;

    protected override string ConfigFileName => "autoresponse.json";

    public AutoResponseCollection(IDeviceManager deviceManager,
                                  IJsonService jsonService,
                                  ISettingsService<AutoResponseCollection> settings) : base(deviceManager, jsonService, settings)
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
    /// Only received data is answered: what this terminal sent, and its own error, info and
    /// handshake notes (a reply while no device is connected makes another error), are skipped.
    /// </summary>
    private void DeviceManager_MessageReceived(Message e)
    {
        if (e.Type != MessageType.Incoming)
        {
            return;
        }

        // The loop runs over a copied list, so changes to the collection while replies are sent do
        // not disturb the enumeration; Check also tests IsEnabled itself.
        this.Where(x => x.IsEnabled)
            .ToList()
            .ForEach(x => x.Check(e.Text));
    }

    IList<AutoResponse> ICollectionService<AutoResponse>.Items => Items;

    void ICollectionService<AutoResponse>.Add(AutoResponse response) => Add(response);
    AutoResponse ICollectionService<AutoResponse>.Last() => Last();
    void ICollectionService<AutoResponse>.Remove(AutoResponse response) => Remove(response);
}
