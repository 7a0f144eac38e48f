using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Log;
using Oblafen.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Reactive.Subjects;

namespace ComGuruTerminal.VirtualDevices
{
    /// <summary>
    /// Simulated device side of the link. Text sent here goes into the device manager as received
    /// data, and traffic from the terminal is echoed back as incoming messages.
    /// </summary>
    public sealed class VirtualDeviceService : IVirtualDeviceService
    {
        private static readonly ILogger logger = LoggerFactory.GetLogger<VirtualDeviceService>();
        private readonly IDeviceManager deviceManager;
        private readonly IDisposable messageSubscription;
        private readonly Subject<Message> messages = new Subject<Message>();

        /// <inheritdoc/>
        public bool CD => false;
        /// <inheritdoc/>
        public bool CTS => false;
        /// <inheritdoc/>
        public bool DSR => false;
        /// <inheritdoc/>
        public bool DTR
        {
            // Modem and control lines do not exist on the virtual device side, so they read as
            // off and writes are ignored.
            get => false;
            set { }
        }
        /// <inheritdoc/>
        public bool DTREnabled => false;
        /// <inheritdoc/>
        public Handshake Handshaking => deviceManager.Handshaking;
        /// <inheritdoc/>
        public bool RI => false;
        /// <inheritdoc/>
        public bool RTSEnabled => false;
        /// <inheritdoc/>
        public bool RTS
        {
            get => false;
            set { }
        }
        /// <inheritdoc/>
        public bool IsConnected => deviceManager.IsConnected;
        /// <inheritdoc/>
        public ObservableCollection<ComDeviceConfiguration> AvailableDevices =>
            [
                new ComDeviceConfiguration("Virtual device", ComDeviceType.Virtual, [9600], 9600)
            ];
        /// <inheritdoc/>
        public string DeviceIdentifier => "Virtual device";
        /// <inheritdoc/>
        public bool VirtualDeviceConnected => deviceManager.IsConnected;
        /// <inheritdoc/>
        public IObservable<DeviceStatus> StatusChanged => deviceManager.StatusChanged;
        /// <inheritdoc/>
        public Dictionary<string, string> DeviceMetadata => deviceManager.DeviceMetadata;
        /// <inheritdoc/>
        public List<Message> Messages { get; } = [];

        public VirtualDeviceService(IDeviceManager deviceManager)
        {
            logger.Trace("Loading");
            this.deviceManager = deviceManager;
            // The subscription is kept so that Dispose can detach from the device manager.
            messageSubscription = this.deviceManager.Subscribe(DeviceManager_MessageReceived);
        }

        /// <inheritdoc/>
        public void ClearMessages()
        {
            Messages.Clear();
            // The clear notice is published as an Error message but is not added to Messages, so
            // the list stays empty after clearing.
            messages.OnNext(new Message("Messages cleared", MessageType.Error, "Virtual Device"));
        }

        public void Dispose()
        {
            messageSubscription.Dispose();
            messages.Dispose();
        }

        /// <inheritdoc/>
        public void SendData(string command, string source)
        {
            // The message is stored before it is handed to the device manager. The Incoming echo
            // that comes back through the subscription is then dropped, so it is not recorded a
            // second time.
            var message = new Message(command, MessageType.Outgoing, source);
            Messages.Add(message);
            deviceManager.ReceiveData(command);
            messages.OnNext(message);
        }

        /// <inheritdoc/>
        public void SendData(char[] command, string source)
        {
            // Raw characters skip the unprintable-character view, so control bytes are kept as
            // they are.
            var message = new Message(command, MessageType.Outgoing, UnprintableCharacterView.None, source);
            Messages.Add(message);
            deviceManager.ReceiveData(command);
            messages.OnNext(message);
        }

        private void DeviceManager_MessageReceived(Message e)
        {
            // What this service injected comes back as Incoming, and Error messages are not
            // traffic, so only the remaining types, above all what the terminal sends, are mirrored.
            if (e.Type is MessageType.Incoming or MessageType.Error)
            {
                return;
            }

            // The text is re-tagged as Incoming from "Virtual Device", because from the simulated
            // side the terminal's replies are received data.
            var message = new Message(e.Text, MessageType.Incoming, "Virtual Device");
            Messages.Add(message);
            messages.OnNext(message);
        }

        /// <inheritdoc/>
        public IDisposable Subscribe(IObserver<Message> observer)
        {
            // Observers see only messages published after they subscribe; earlier ones are in
            // Messages.
            return messages.Subscribe(observer);
        }

        /// <inheritdoc/>
        public void ConnectDevice(ComDeviceConfiguration device)
        {
            // Connection, loading and propagation belong to the real device manager; the virtual
            // side does not support them.
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void DisconnectDevice()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void ReceiveData(char[] data)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void ReceiveData(string data)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void ReloadDevices()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void UploadEditedDevices(IEnumerable<ComDeviceConfiguration> devices)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void PropagateInfo(string info, string source)
        {
            throw new NotImplementedException();
        }

        public void PropagateException(Exception exception, string source)
        {
            throw new NotImplementedException();
        }
    }
}
