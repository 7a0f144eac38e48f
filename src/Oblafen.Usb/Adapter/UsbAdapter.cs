/*
 * Opens one WinUSB device chosen by interface GUID and serial, binds the first interface's OUT and
 * IN pipes, and forwards Read and Write to them. The constructor either finishes with both pipes
 * ready or disposes the opened device and throws, so an existing instance always has its pipe
 * fields set. Dispose stops pipe transfers before releasing the device.
 */
using MadWizard.WinUSBNet;

namespace Oblafen.Usb.Adapter;

public sealed class UsbAdapter : IUsbAdapter
{
    private readonly USBDevice? device;
    private readonly USBPipe? readPipe;
    private readonly USBPipe? writePipe;

    public UsbAdapter(string guid, string serial)
    {
        var availableDevices = GetAvailableDevices(guid);
        this.device = GetDeviceFromSerialNumber(availableDevices, serial);
        this.Name = this.device.Descriptor.Product;
        // Serial is read back from the opened device, so it can differ from the requested serial
        // when no device matched.
        this.Serial = this.device.Descriptor.SerialNumber;
        if (!this.device.Interfaces.Any())
        {
            this.device.Dispose();
            throw new IOException("Device does not report any interface.");
        }
        // Only interface 0 is used; any further interfaces are ignored.
        this.writePipe = this.device.Interfaces[0].OutPipe;
        this.readPipe = this.device.Interfaces[0].InPipe;

        if (this.writePipe == null || this.readPipe == null)
        {
            this.device.Dispose();
            throw new IOException("Device does not support required interfaces.");
        }

        // Flushing drops data already queued on the read pipe before this adapter starts reading,
        // and AutoClearStall lets a stalled pipe recover without a manual reset.
        this.readPipe.Flush();
        this.readPipe.Policy.AutoClearStall = true;
        this.writePipe.Policy.AutoClearStall = true;
    }

    public void Dispose()
    {
        this.readPipe?.Abort();
        this.readPipe?.Flush();
        this.writePipe?.Abort();
        this.device?.Dispose();
    }

    public string Name { get; init; }

    public string Serial { get; init; }

    public int Read(byte[] data, int offset, int count)
    {
        // A zero count returns 0 without touching the pipe.
        return count != 0 ? this.readPipe?.Read(data, offset, count) ?? 0 : 0;
    }

    public void Write(byte[] data, int offset, int count)
    {
        if (count != 0) this.writePipe?.Write(data, offset, count);
    }

    private static USBDeviceInfo[] GetAvailableDevices(string guid)
    {
        var availableDevices = USBDevice.GetDevices(guid);
        if (availableDevices.Length == 0)
        {
            throw new IOException("No devices found");
        }

        return availableDevices;
    }

    /// <summary>
    /// Scans from the last device to the first, keeping the match and disposing each rejected one.
    /// If no serial matches, the device at index 0 is returned anyway; if it cannot be opened, the
    /// last exception is thrown.
    /// </summary>
    private static USBDevice GetDeviceFromSerialNumber(USBDeviceInfo[] devices, string serial)
    {
        Exception lastFail = new IOException("Device could not be initialized.");
        USBDevice? device = null;
        // With no serial, the first listed device is opened without any check, and a failure here
        // is thrown directly rather than caught.
        if (string.IsNullOrEmpty(serial))
            device = new USBDevice(devices.FirstOrDefault());
        else
            for (var i = devices.Length - 1; i >= 0; i--)
                try
                {
                    // The previous candidate is released before the next one is opened, so at most
                    // one device stays open.
                    device?.Dispose();
                    // Cleared before construction so that a throwing constructor does not leave an
                    // already disposed device to be returned.
                    device = null;
                    device = new USBDevice(devices[i]);
                    if (device.Descriptor.SerialNumber == serial) break;
                }
                catch (Exception ex)
                {
                    lastFail = ex;
                }

        if (device != null) return device;
        throw lastFail;
    }
}
