/*
 * Whether an event reports a device being inserted or removed.
 */
namespace Oblafen.Usb.Notifier;

public enum UsbDeviceChangeStatus
{
    INSERTED,
    REMOVED,
}
