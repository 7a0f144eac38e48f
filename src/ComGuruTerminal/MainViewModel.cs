using System.IO.Ports;
using System.Windows.Input;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Macros;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Timers;
using Oblafen.Applications.About;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.DataTypes;
using TerminalCommons.Licenses;

namespace ComGuruTerminal
{
    /// <summary>
    /// The main window's view model: the devices to connect, the connect button, the key bindings of
    /// the gesture controllers and the gestures that switch pages.
    /// </summary>
    public sealed class MainViewModel : GestureControlMainViewModelBase
    {
        #region Fields

        /// <summary>
        /// The pages in the order of the main window's tabs; Ctrl+F1 onwards switch to them.
        /// </summary>
        public static readonly string[] Pages = ["Terminal", "Virtual device", "Hex terminal", "Macros", "Timers", "Auto responses", "Toasts", "File player", "Dashboard", "Log", "Settings", "Help"];

        private readonly Lazy<ICommand> connect;
        private readonly IDeviceManager deviceManager;
        private ComDeviceConfiguration? selectedDevice;

        #endregion

        #region Constructors

        public MainViewModel(IEnumerable<IGestureController> gestureControllers,
                             IDeviceManager deviceManager,
                             ILicenseServiceForTerminal licenseService,
                             ComGuruSettings settings,
                             AboutViewModel about,
                             MacroViewModel macros,
                             TimerViewModel timers) : base(gestureControllers)
        {
            this.deviceManager = deviceManager;
            About = about;
            // The licence decides first; then a device must be open or chosen.
            connect = LazyCommandFactory.Create(ConnectImplementation, _ => licenseService.ConnectButtonEnabled && (IsConnected || SelectedDevice != null));
            AddSubscription(deviceManager.StatusChanged.Subscribe(DeviceManager_StatusChanged));
            // A macro or timer closed after editing may carry a newly recorded key gesture.
            AddSubscription(macros.Edited.Subscribe(_ => LoadGestures()));
            AddSubscription(timers.Edited.Subscribe(_ => LoadGestures()));

            deviceManager.ReloadDevices();
            // The device connected last is offered again.
            selectedDevice = Devices.FirstOrDefault(device => device.Identifier == settings.LastConnectedDevice) ?? Devices.FirstOrDefault();
        }

        #endregion

        #region Properties

        public AboutViewModel About { get; }

        public static IEnumerable<DataEndings> DataEndingList => Enum.GetValues<DataEndings>();
        public static IEnumerable<Parity> ParityList => Enum.GetValues<Parity>();
        public static IEnumerable<int> DataBitsList => [5, 6, 7, 8];
        /// <summary>
        /// StopBits.None is skipped: a serial port refuses it.
        /// </summary>
        public static IEnumerable<StopBits> StopBitsList => Enum.GetValues<StopBits>().Skip(1);
        public static IEnumerable<Handshake> HandshakeList => Enum.GetValues<Handshake>();

        /// <summary>
        /// Connects the selected device, or disconnects the connected one.
        /// </summary>
        public ICommand Connect => connect.Value;

        public string ConnectText => IsConnected ? "Disconnect" : "Connect";

        public ObservableCollection<ComDeviceConfiguration> Devices => deviceManager.AvailableDevices;

        public bool IsConnected => deviceManager.IsConnected;

        public ComDeviceConfiguration? SelectedDevice
        {
            get => selectedDevice;
            set
            {
                selectedDevice = value;
                RaisePropertyChange(nameof(SelectedDevice));
            }
        }

        /// <summary>
        /// Read by the base constructor: it uses only <see cref="Pages"/>.
        /// </summary>
        protected override List<IGesture> LoadSwitchGestures =>
            Pages.Select((page, index) => (IGesture)CreatePageSwitchGesture(page, [Key.F1 + index], ModifierKeys.Control)).ToList();

        #endregion

        #region Methods

        private void ConnectImplementation()
        {
            if (IsConnected)
            {
                deviceManager.DisconnectDevice();
            }
            else if (SelectedDevice != null)
            {
                deviceManager.ConnectDevice(SelectedDevice);
            }
        }

        private void DeviceManager_StatusChanged(DeviceStatus status)
        {
            RaisePropertyChange(nameof(IsConnected));
            RaisePropertyChange(nameof(ConnectText));
        }

        #endregion
    }
}
