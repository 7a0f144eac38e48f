using Oblafen.Usb.Notifier;

namespace Oblafen.Applications.UsbNotifying;

/// <summary>
/// Publishes USB device arrivals and removals to its subscribers.
/// </summary>
public interface IUsbNotifyingService : IObservable<UsbEventArgs>, IDisposable
{
}
