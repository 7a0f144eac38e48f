/*
 * Presents a serial-port terminal: it shows the modem line states as indicator brushes, toggles
 * DTR and RTS, clears messages, keeps a Timestamp-sorted view of the device manager's messages,
 * and builds the header, footer and trace lines for file export. Each new message reaches
 * CollectionChanged through the base subscription, which raises change notifications for the
 * indicators, messages and commands and then asks the refresher to redraw the view. Device status
 * changes only refresh TerminalEnabled. The sort order is stored in the shared message view
 * settings, so SortOrder, SortDirection and Edge all derive from that one value.
 */
using System.ComponentModel;
using System.IO.Ports;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using ComGuruTerminal.Behaviors;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;

using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.Terminals.History;
using Oblafen.Applications.ViewModels;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;

namespace ComGuruTerminal.Terminal;

public class ComTerminalViewModel : TerminalViewModel<Message>, IAutoConfigurable
{
    private static readonly ILogger logger = LoggerFactory.GetLogger<ComTerminalViewModel>();

    /// <summary>
    /// The active brush is one shared instance, while each inactive read builds a new grey
    /// SolidColorBrush from this colour.
    /// </summary>
    private readonly Brush ActiveStateBrush = Brushes.YellowGreen;
    private readonly Color InactiveStateColor = Color.FromRgb(102, 102, 102);

    /// <summary>
    /// Line states are read from the device manager when the property is read, so the indicator
    /// only changes on screen when a property change is raised for it, as CollectionChanged and the
    /// toggle commands do.
    /// </summary>
    public Brush CD => !devices.CD ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public Brush CTS => !devices.CTS ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public Brush DSR => !devices.DSR ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public Brush DTR => !devices.DTR ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public ICommand DTRCommand => dtrCommand.Value;

    /// <summary>
    /// Flips the DTR line on the device manager, then notifies DTR so its indicator brush is
    /// rebuilt.
    /// </summary>
    public void DTRCommandImplementation()
    {
        devices.DTR = !devices.DTR;
        RaisePropertyChange("DTR");
    }

    /// <summary>
    /// DTR can be toggled whenever a device is connected, whatever the handshake mode.
    /// </summary>
    public bool DTRCommandCanExecute => devices.IsConnected;

    public override string FilePrefix => "ComTrace";

    public Brush RI => !devices.RI ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public Brush RTS => !devices.RTS ? new SolidColorBrush(InactiveStateColor) : ActiveStateBrush;

    public ICommand RTSCommand => rtsCommand.Value;

    public void RTSCommandImplementation()
    {
        devices.RTS = !devices.RTS;
        RaisePropertyChange("RTS");
    }

    /// <summary>
    /// Only None and XOnXOff are allowed, so both RequestToSend handshake modes, in which flow
    /// control drives the RTS line, disable manual toggling.
    /// </summary>
    public bool RTSCommandCanExecute =>
        devices.IsConnected && new[] { Handshake.None, Handshake.XOnXOff }.Contains(devices.Handshaking);


    /// <summary>
    /// With OldestOnTop the newest messages land at the bottom, so the view sticks to the bottom
    /// edge; otherwise it sticks to the top.
    /// </summary>
    public StickyEdge Edge
    {
        get => SortOrder == SortOrder.OldestOnTop ? StickyEdge.Bottom : StickyEdge.Top;
    }

    /// <summary>
    /// Each command is built on the first read of its public property, not when the constructor
    /// runs.
    /// </summary>
    private readonly Lazy<ICommand> dtrCommand;
    private readonly Lazy<ICommand> rtsCommand;
    private readonly Lazy<ICommand> clearMessagesCommand;
    protected readonly IDeviceManager devices;

    public ICommand ClearMessages => clearMessagesCommand.Value;

    /// <summary>
    /// After the device manager's list is emptied, both message properties are notified and a
    /// refresh is requested so the collection view redraws.
    /// </summary>
    private void ClearMessagesImplementation()
    {
        devices.ClearMessages();
        RaisePropertyChange(nameof(Messages));
        RaisePropertyChange(nameof(TerminalMessages));
        _refresher.Request();
    }

    public ICollectionView View { get; }

    /// <summary>
    /// OldestOnTop maps to an ascending Timestamp sort, and any other order maps to descending.
    /// </summary>
    public ListSortDirection SortDirection
        => SortOrder == SortOrder.OldestOnTop ? ListSortDirection.Ascending : ListSortDirection.Descending;

    public bool TerminalEnabled => devices.IsConnected;

    private readonly FileExportSettings fileExportSettings;
    private readonly TracerSettings tracerSettings;
    private readonly ViewRefresher _refresher;
    private readonly IMessageViewSettings settings;

    /// <summary>
    /// The setter writes straight to the settings object, then notifies TerminalMessages and Edge
    /// because both depend on the order.
    /// </summary>
    public SortOrder SortOrder
    {
        get => settings.SortOrder;
        set
        {
            settings.SortOrder = value;
            RaisePropertyChange(nameof(SortOrder));
            RaisePropertyChange(nameof(TerminalMessages));
            RaisePropertyChange(nameof(Edge));
        }
    }
    public delegate void UpdateSizeDelegate();
    /// <summary>
    /// Raised after every collection change, once the refresh has been requested and before the
    /// base handler runs.
    /// </summary>
    public event UpdateSizeDelegate? UpdateSize;
    private readonly ITracing tracer = TracingFactory.GetTracer<ComTerminalViewModel>();

    public ComTerminalViewModel
        (
            IDeviceManager deviceManager,
            IMessageViewSettings settings,
            IStringHistoryProvider history,
            FileExportSettings fileExportSettings,
            TracerSettings tracerSettings)
        : base(deviceManager, settings, history)
    {

        using var span = tracer.Start();
        devices = deviceManager;
        // Added to the subscriptions, so it is released with the view model.
        AddSubscription(devices.StatusChanged.Subscribe(DeviceManager_StatusChanged));


        this.fileExportSettings = fileExportSettings;
        this.tracerSettings = tracerSettings;
        this.settings = settings;   

        // WPF returns the same default view for the same collection, so the sort set here applies
        // to every binding that uses the device manager's Messages default view.
        View = CollectionViewSource.GetDefaultView(devices.Messages);

        // Clearing first leaves exactly one Timestamp sort, in the direction read from SortOrder
        // at this point.
        View.SortDescriptions.Clear();
        View.SortDescriptions.Add(new SortDescription("Timestamp", SortDirection));
        // The refresher needs Application.Current, so this view model can only be built while a
        // WPF application is running.
        _refresher = new(Application.Current.Dispatcher, () => View);
        dtrCommand = LazyCommandFactory.Create(DTRCommandImplementation, _ => DTRCommandCanExecute);
        rtsCommand = LazyCommandFactory.Create(RTSCommandImplementation, _ => RTSCommandCanExecute);
        // ClearMessages is enabled only while TerminalMessages holds at least one entry.
        clearMessagesCommand = LazyCommandFactory.Create(ClearMessagesImplementation, _ => TerminalMessages.Any());
    }

    private void DeviceManager_StatusChanged(DeviceStatus status)
    {
        RaisePropertyChange(nameof(TerminalEnabled));
    }

    /// <summary>
    /// A message can change the modem lines, so all six indicators are notified on each message,
    /// along with ClearMessages and SaveToFile so their enabled state is checked again.
    /// </summary>
    protected override void CollectionChanged(Message e)
    {
        RaisePropertyChange(nameof(CTS));
        RaisePropertyChange(nameof(DSR));
        RaisePropertyChange(nameof(CD));
        RaisePropertyChange(nameof(RI));
        RaisePropertyChange(nameof(RTS));
        RaisePropertyChange(nameof(DTR));
        RaisePropertyChange(nameof(TerminalMessages));
        RaisePropertyChange(nameof(ClearMessages));
        RaisePropertyChange(nameof(SaveToFile));
        // The base constructor subscribes first, so a message from the port's thread can come
        // before this constructor has made the refresher.
        _refresher?.Request();
        UpdateSize?.Invoke();
        base.CollectionChanged(e);
    }

    protected override void DefaultCommand()
    {
        // The command text is sent with the source label "Terminal".
        devices.SendData(Command, "Terminal");
    }

    protected override string TraceLine(Message message)
    {
        // The trace line format follows the tracer settings' metadata options and data format.
        return MessageHelper.TraceLine(message, tracerSettings.MetadataOptions, tracerSettings.DataFormat);
    }

    protected override string Footer()
    {

        // Each section receives its own flag from the export settings, and the sections are joined
        // in this order: end message, statistics by source name, statistics by type.
        return new System.Text.StringBuilder()
            .AppendEndMessage(Messages, fileExportSettings.AppendEndMessage)
            .AppendMessageStatisticsBasedOnSourceName(Messages, fileExportSettings.AppendStatistic)
            .AppendMessageStatisticsBasedOnType(Messages, fileExportSettings.AppendStatistic)
            .ToString();
    }
    protected override string Header()
    {
        // The header sections are joined in this order: device info, workstation info, start
        // message. Each section receives its flag from the export settings.
        return new System.Text.StringBuilder()
                   .AppendDeviceInfo(devices, fileExportSettings.AppendDeviceInfo)
                   .AppendWorkstationInfo(fileExportSettings.AppendComputerInfo)
                   .AppendStartMessage(Messages, fileExportSettings.AppendStartMessage)
                   .ToString();
    }
}
