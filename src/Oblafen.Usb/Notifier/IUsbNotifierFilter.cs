/*
 * Source of filtered USB insert and remove events that is also disposable.
 */
namespace Oblafen.Usb.Notifier;

public interface IUsbNotifierFilter : IDisposable
{
    event EventHandler<UsbEventArgs>? UsbEvent;
}
