/*
 * Turns USB device-interface arrival and removal notifications into an observable stream of
 * UsbEventArgs marked INSERTED or REMOVED. The constructor hooks the listener's events and starts
 * it only on Windows. Each event is logged at trace level and pushed into a replay subject holding
 * one item, so a late subscriber at once receives the most recent change. Dispose unhooks the
 * handlers and stops the listener before disposing the subject.
 */
using Nefarius.Utilities.DeviceManagement.PnP;
using Oblafen.Log;
using Oblafen.Usb.Notifier;
using System;
using System.Linq;
using System.Reactive.Subjects;

namespace Oblafen.Applications.UsbNotifying;

public sealed class UsbNotifyingService : IUsbNotifyingService
{
	private readonly DeviceNotificationListener listener = new();
	private readonly ILogger logger = LoggerFactory.GetLogger<UsbNotifyingService>();
	private readonly ReplaySubject<UsbEventArgs> usbAddRemoved = new(1);

	public UsbNotifyingService()
	{
		// Handlers are attached before StartListen so no notification can arrive unhandled.
		listener.DeviceArrived += DeviceArrived;
		listener.DeviceRemoved += DeviceRemoved;

		// The listener is Win32 only: elsewhere its thread would crash the process.
		if (OperatingSystem.IsWindows())
		{
			listener.StartListen(DeviceInterfaceIds.UsbDevice);
		}
	}

	public void Dispose()
	{
		listener.DeviceArrived -= DeviceArrived;
		listener.DeviceRemoved -= DeviceRemoved;
		listener.StopListen();
		listener.Dispose();

		usbAddRemoved.Dispose();
	}

	public IDisposable Subscribe(IObserver<UsbEventArgs> observer) => usbAddRemoved.Subscribe(observer);

	private void DeviceArrived(DeviceEventArgs args) => PublishUsbEvent(args, UsbDeviceChangeStatus.INSERTED);

	private void DeviceRemoved(DeviceEventArgs args) => PublishUsbEvent(args, UsbDeviceChangeStatus.REMOVED);

	private void PublishUsbEvent(DeviceEventArgs args, UsbDeviceChangeStatus usbDeviceChangeStatus)
	{
		var usbArgs = new UsbEventArgs(new(args.SymLink), usbDeviceChangeStatus);

		// Takes the last non-empty backslash segment, so "USB\VID_1234&PID_5678\ABC" logs as
		// "ABC".
		var deviceName = usbArgs.DeviceInfo.DeviceId.Split('\\', System.StringSplitOptions.RemoveEmptyEntries).Last();
		logger.Trace($"Device: {deviceName} has been {usbArgs.UsbDeviceChangeStatus} [VID: {usbArgs.DeviceInfo.VID}, PID: {usbArgs.DeviceInfo.PID}]");

		usbAddRemoved.OnNext(usbArgs);
	}
}
