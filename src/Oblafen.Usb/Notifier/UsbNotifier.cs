using Nefarius.Utilities.DeviceManagement.PnP;
using System;

namespace Oblafen.Usb.Notifier
{
    public class UsbNotifier : IDisposable
    {
        private bool disposedValue;

        // static is to static instance and USB will only have a single device listener/notifier.
        private static readonly DeviceNotificationListener listener = new DeviceNotificationListener();

        private static UsbNotifier Instance { get; }

        static UsbNotifier()
        {
            // Runs once, on first use of the type, so listening begins before any filter is
            // registered.
            Instance = new UsbNotifier();
        }

        public UsbNotifier()
        {
            listener.DeviceArrived += this.DeviceArrived;
            listener.DeviceRemoved += this.DeviceRemoved;

            listener.StartListen(DeviceInterfaceIds.UsbDevice);
        }


        public static IUsbNotifierFilter RegisterUsbNotification(Func<ProcessedDeviceInfo, bool> filter)
        {
            // Every filter wraps the one static Instance, so all registrations share a single
            // notifier rather than creating their own.
            return new UsbNotifierFilter(filter, Instance);
            
        }

        public event EventHandler<UsbEventArgs> UsbEvent;

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                listener.DeviceArrived -= this.DeviceArrived;
                listener.DeviceRemoved -= this.DeviceRemoved;
                // The static listener is shared by every notifier and the filters, so only the
                // static Instance may stop and release it.
                if (this == Instance)
                {
                    listener.StopListen(null);
                    listener.Dispose();
                }
                // Set last, so a repeat Dispose does nothing.
                disposedValue = true;
            }
        }

        private void DeviceArrived(DeviceEventArgs args)
        {
            // A fresh ProcessedDeviceInfo is built from the symbolic link on each event; with no
            // subscribers, the change is dropped.
            UsbEvent?.Invoke(this, new UsbEventArgs(new ProcessedDeviceInfo(args.SymLink), UsbDeviceChangeStatus.INSERTED));
        }
        private void DeviceRemoved(DeviceEventArgs args)
        {
            UsbEvent?.Invoke(this, new UsbEventArgs(new ProcessedDeviceInfo(args.SymLink), UsbDeviceChangeStatus.REMOVED));
        }
    }
}
