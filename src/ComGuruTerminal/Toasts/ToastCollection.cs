using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;

using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;

namespace ComGuruTerminal.Toasts;

/// <summary>
/// Represents a collection service of <see cref="Toast"/> that checks incoming messages for notifications.
/// Implements <see cref="IToastService"/> to provide similar behavior and persistence support.
/// Inherits from <see cref="SendingObjectCollection{T}"/> to support observable collection operations.
/// </summary>
public sealed class ToastCollection
    : SendingObjectCollection<string, Toast>, IToastService
{
    private readonly IDisposable deviceManagerSubscription;

    public ToastCollection(IDeviceManager deviceManager, IJsonService jsonService, ISettingsService<ToastCollection> settings)
        : base(deviceManager, jsonService, settings)
    {
        // Kept so Dispose can detach from the device manager; otherwise the manager would keep
        // calling into a disposed collection.
        deviceManagerSubscription = deviceManager.Subscribe(DeviceManager_MessageReceived);
    }

    // Filename used to store/load collection configuration.
    protected override string ConfigFileName => "toast.json";

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only on explicit disposal; the finalizer path leaves managed subscriptions alone.
            deviceManagerSubscription.Dispose();
        }
        base.Dispose(disposing);
    }

    private void DeviceManager_MessageReceived(Message e)
    {
        // Toasts react only to traffic that is not outgoing, so the app's own sends never trigger
        // alerts.
        if (e.Type == MessageType.Outgoing)
        {
            return;
        }
        // A copy is taken so a Check call that changes the collection cannot break the
        // enumeration.
        this.Where(x => x.IsEnabled)
                        .ToList()
                        .ForEach(x => x.Check(e.Text));
    }

    #region ICollectionService

    /// <summary>
    /// Explicit interface members forward to the base collection so the service interface and the
    /// base class share one store.
    /// </summary>
    System.Collections.Generic.IList<Toast> ICollectionService<Toast>.Items => Items;

    void ICollectionService<Toast>.Add(Toast toast) => Add(toast);

    Toast ICollectionService<Toast>.Last() => Last();

    void ICollectionService<Toast>.Remove(Toast toast) => Remove(toast);

    #endregion
}
