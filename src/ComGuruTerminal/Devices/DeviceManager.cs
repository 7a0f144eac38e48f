using System.ComponentModel;
using System.IO.Ports;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ComGuruTerminal.ComDevices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Tracers;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.UsbNotifying;
using Oblafen.Log;
using Oblafen.Metadata;
using Oblafen.Telemetry.Tracing;
using Oblafen.Usb.Notifier;

namespace ComGuruTerminal.Devices;

/// <summary>
/// Holds the connected device. What it receives, its handshake changes and errors, what is sent to
/// it and what the program reports become messages, which are kept, traced and pushed to the
/// subscribers.
/// </summary>
public sealed class DeviceManager : IDeviceManager
{
    private static readonly ILogger logger = LoggerFactory.GetLogger<DeviceManager>();
    private readonly ITracing tracer = TracingFactory.GetTracer<DeviceManager>();
    private readonly ComGuruSettings settings;
    private readonly IComTracer comTracer;
    private readonly MessageCollection<Message> messages = new();
    private readonly Subject<DeviceStatus> statusChanged = new();
    private readonly IDisposable usbSubscription;
    private CompositeDisposable deviceSubscriptions = [];
    private IComDevice device = new NoDevice();

    public DeviceManager(ComGuruSettings settings, IComTracer comTracer, IUsbNotifyingService usbNotifyingService)
    {
        using var span = tracer.Start(".ctor");
        this.settings = settings;
        this.comTracer = comTracer;
        usbSubscription = usbNotifyingService.Subscribe(UsbDeviceChanged);
        settings.PropertyChanged += Settings_PropertyChanged;
    }

    public bool CD => device.CD;
    public bool CTS => device.CTS;
    public bool DSR => device.DSR;
    public bool RI => device.RI;
    public bool DTR { get => device.DTR; set => device.DTR = value; }
    public bool RTS { get => device.RTS; set => device.RTS = value; }
    public bool DTREnabled => IsConnected;
    public bool RTSEnabled => IsConnected && device.Handshaking is Handshake.None or Handshake.XOnXOff;
    public Handshake Handshaking => device.Handshaking;
    public bool IsConnected { get; private set; }
    public bool VirtualDeviceConnected => IsConnected && device is VirtualDevice;
    public string DeviceIdentifier => device.Identifier;
    public Dictionary<string, string> DeviceMetadata => device.GetAllMetadata();
    public ObservableCollection<ComDeviceConfiguration> AvailableDevices { get; } = [];
    public List<Message> Messages => messages.Messages;
    public IObservable<DeviceStatus> StatusChanged => statusChanged.AsObservable();

    public void ConnectDevice(ComDeviceConfiguration configuration)
    {
        using var span = tracer.Start(nameof(ConnectDevice));
        DisconnectDevice();
        IComDevice opened = configuration.Type switch
        {
            ComDeviceType.SerialPort => new SerialPortDevice(configuration),
            ComDeviceType.FTDI => new FtdiDevice(configuration),
            ComDeviceType.Virtual => new VirtualDevice(configuration),
            _ => new NoDevice(),
        };
        try
        {
            opened.Open();
        }
        catch (Exception ex)
        {
            // The devices log and rethrow a failed open; here it becomes a message in the terminal.
            opened.Dispose();
            AddMessage(new Message($"Unable to connect {configuration.Name}: {ex.Message}", MessageType.Error, configuration.Name));
            return;
        }
        device = opened;
        deviceSubscriptions.Add(device.MessageReceived.Subscribe(data =>
            AddMessage(new Message(data, MessageType.Incoming, settings.UnprintableCharRepresentation, DeviceIdentifier))));
        deviceSubscriptions.Add(device.HandshakeChanged.Subscribe(text =>
            AddMessage(new Message(text, MessageType.Handshake, DeviceIdentifier))));
        if (device is ComDeviceBase deviceBase)
        {
            deviceSubscriptions.Add(deviceBase.ErrorReceived.Subscribe(text =>
                AddMessage(new Message(text, MessageType.Error, DeviceIdentifier))));
        }
        IsConnected = true;
        settings.LastConnectedDevice = configuration.Identifier;
        logger.Information("Connected to {0}", configuration.Name);
        statusChanged.OnNext(DeviceStatus.Connected);
    }

    public void DisconnectDevice()
    {
        if (!IsConnected)
        {
            return;
        }
        using var span = tracer.Start(nameof(DisconnectDevice));
        deviceSubscriptions.Dispose();
        deviceSubscriptions = [];
        device.Close();
        device.Dispose();
        device = new NoDevice();
        IsConnected = false;
        statusChanged.OnNext(DeviceStatus.Disconnected);
    }

    /// <summary>
    /// Devices still present keep their configuration object, so the one chosen stays chosen with
    /// what was chosen for it; gone devices are removed and new ones inserted in place. A name
    /// found twice (a port listed again, FTDI devices with no serial number) is listed once.
    /// </summary>
    public void ReloadDevices()
    {
        using var span = tracer.Start(nameof(ReloadDevices));
        List<ComDeviceConfiguration> found = [.. SerialPortDevice.AvailablePorts];
        try
        {
            found.AddRange(FtdiDevice.AvailablePorts);
        }
        catch (Exception ex)
        {
            // Without the FTDI driver the other devices are still listed.
            logger.Warning("FTDI devices not listed: {0}", ex.Message);
        }
        found.Add(new ComDeviceConfiguration("Virtual device", ComDeviceType.Virtual, settings.BaudRates, settings.DefaultBaudRate));
        found = [.. found.DistinctBy(f => f.Identifier)];
        foreach (var gone in AvailableDevices.Where(device => !found.Any(f => f.Identifier == device.Identifier)).ToList())
        {
            AvailableDevices.Remove(gone);
        }
        for (var index = 0; index < found.Count; index++)
        {
            if (!AvailableDevices.Any(device => device.Identifier == found[index].Identifier))
            {
                AvailableDevices.Insert(index, found[index]);
            }
        }
    }

    public void UploadEditedDevices(IEnumerable<ComDeviceConfiguration> devices)
    {
        var edited = devices.ToList();
        AvailableDevices.Clear();
        edited.ForEach(AvailableDevices.Add);
    }

    public void SendData(string data, string source) => AddMessage(device.SendData(data, source));

    public void SendData(char[] data, string source) =>
        AddMessage(device.SendData(data, source, settings.UnprintableCharRepresentation));

    public void ReceiveData(string data) => ReceiveData(data.ToCharArray());

    public void ReceiveData(char[] data) =>
        AddMessage(new Message(data, MessageType.Incoming, settings.UnprintableCharRepresentation, "Virtual device"));

    public void PropagateInfo(string info, string source) => AddMessage(new Message(info, MessageType.Info, source));

    public void PropagateException(Exception exception, string source) =>
        AddMessage(new Message(exception.Message, MessageType.Error, source));

    public void ClearMessages() => messages.ClearMessages();

    public IDisposable Subscribe(IObserver<Message> observer) => messages.Subscribe(observer);

    public void Dispose()
    {
        usbSubscription.Dispose();
        settings.PropertyChanged -= Settings_PropertyChanged;
        DisconnectDevice();
        statusChanged.Dispose();
    }

    private void AddMessage(Message message)
    {
        comTracer.Trace(message);
        messages.Add(message);
    }

    /// <summary>
    /// Rates added or removed, or a new default, reach the listed devices at once. A device keeps
    /// its rate unless the default changed or its rate is no longer offered.
    /// </summary>
    private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is not (nameof(ComGuruSettings.BaudRates) or nameof(ComGuruSettings.DefaultBaudRate)))
        {
            return;
        }
        foreach (var configuration in AvailableDevices)
        {
            configuration.BaudRates = settings.BaudRates;
            if (e.PropertyName == nameof(ComGuruSettings.DefaultBaudRate) || !configuration.BaudRates.Contains(configuration.BaudRate))
            {
                configuration.BaudRate = settings.DefaultBaudRate;
            }
        }
    }

    /// <summary>
    /// USB events come from the listener's thread; the list is bound to the view, so it is
    /// reloaded on the UI thread.
    /// </summary>
    private void UsbDeviceChanged(UsbEventArgs e)
    {
        System.Windows.Application.Current?.Dispatcher.Invoke(ReloadDevices);
        statusChanged.OnNext(e.UsbDeviceChangeStatus == UsbDeviceChangeStatus.INSERTED ? DeviceStatus.DeviceAdded : DeviceStatus.DeviceRemoved);
    }
}
