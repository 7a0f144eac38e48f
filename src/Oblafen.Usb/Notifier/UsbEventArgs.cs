/*
 * Event payload pairing the parsed device information with whether that device was inserted or
 * removed.
 */
namespace Oblafen.Usb.Notifier;

public class UsbEventArgs(ProcessedDeviceInfo deviceInfo, UsbDeviceChangeStatus usbDeviceChange)
{
    public ProcessedDeviceInfo DeviceInfo { get; } = deviceInfo;

    public UsbDeviceChangeStatus UsbDeviceChangeStatus { get; } = usbDeviceChange;
}
