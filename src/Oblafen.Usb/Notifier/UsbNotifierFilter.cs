/*
 * Wraps a UsbNotifier: the constructor subscribes to its UsbEvent, each notification passes
 * through the predicate, and only matching ones are raised again with this object as sender.
 * Dispose unsubscribes, after which nothing more is forwarded.
 */
namespace Oblafen.Usb.Notifier;

/// <summary>
///     Notifies change of usb devices status (Inserted or Removed).
/// </summary>
internal class UsbNotifierFilter : IUsbNotifierFilter, IDisposable
{
    private readonly Func<ProcessedDeviceInfo, bool> filter;
    private readonly UsbNotifier usbNotifier;

    internal UsbNotifierFilter(Func<ProcessedDeviceInfo, bool> filter, UsbNotifier usbNotifier)
    {
        this.filter = filter;
        this.usbNotifier = usbNotifier;
        usbNotifier.UsbEvent += this.UsbNotifier_UsbEvent;
    }

    public void Dispose()
    {
        this.usbNotifier.UsbEvent -= this.UsbNotifier_UsbEvent;
    }

    public event EventHandler<UsbEventArgs>? UsbEvent;

    private bool EventRequired(ProcessedDeviceInfo deviceInfo)
    {
        return this.filter(deviceInfo);
    }


    private void UsbNotifier_UsbEvent(object? sender, UsbEventArgs e)
    {
        // The predicate and subscribers run synchronously inside the notifier's raise, so an
        // exception from either propagates back to that caller.
        if (this.EventRequired(e.DeviceInfo)) this.UsbEvent?.Invoke(this, e);
    }
}
