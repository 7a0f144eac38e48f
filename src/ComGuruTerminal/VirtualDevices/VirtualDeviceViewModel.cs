/*
 * A terminal view model whose message source is the virtual device service. It also listens to the
 * device manager's status stream so that the connection flag shown to the view stays current.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Settings;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.Terminals.History;
using Oblafen.Applications.ViewModels;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;
using System;
using System.Reactive.Disposables;

namespace ComGuruTerminal.VirtualDevices
{
    internal class VirtualDeviceViewModel : Terminal.ComTerminalViewModel, IAutoConfigurable
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<VirtualDeviceViewModel>();
        private readonly ITracing tracer = TracingFactory.GetTracer<VirtualDeviceViewModel>();
        private readonly CompositeDisposable disposables = [];
        private readonly IDeviceManager deviceManager;
        /// <summary>
        /// Read from the device manager on every access. Views learn of changes only through the
        /// status handler below.
        /// </summary>
        public bool VirtualDeviceConnected => deviceManager.VirtualDeviceConnected;

        public VirtualDeviceViewModel(
            IDeviceManager deviceManager,
            IVirtualDeviceService virtualDeviceService,
            IMessageViewSettings settings,
            IStringHistoryProvider history,
            FileExportSettings fileExportSettings,
            TracerSettings tracerSettings) : base(virtualDeviceService, settings, history, fileExportSettings, tracerSettings)
        {
            using (tracer.Start(".ctor"))
            {
                this.deviceManager = deviceManager;
                // The subscription goes into the composite so that Dispose ends it. Without that,
                // the device manager would keep calling this object after disposal.
                disposables.Add(this.deviceManager.StatusChanged.Subscribe(DeviceManager_StatusChanged));
            }
        }

        private void DeviceManager_StatusChanged(DeviceStatus e)
        {
            // Every status event raises the notification, even one that leaves the flag unchanged.
            RaisePropertyChange(nameof(VirtualDeviceConnected));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Subscriptions are released only on an explicit dispose. The base cleanup runs in
                // both cases and comes last.
                disposables.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
