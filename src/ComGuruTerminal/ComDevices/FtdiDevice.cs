/*
 * Connects to a port listed by FtdiWrapper through an ID2xxDevice and adapts its push-style
 * streams to the shared base. Until Open runs, Port is a NullFtdiDevice, so DTR, RTS, Close and
 * Dispose can be used on an unopened device. Open builds the port from the configuration and
 * subscribes to its data, line-status and modem-status streams, keeping the subscriptions in
 * disposables. Received bytes go through the base line-ending detection, and line faults go to
 * ErrorReceived. Modem pin states are cached in CD, CTS, DSR and RI and reported on
 * HandshakeChanged only when a value differs from the cached one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using Oblafen.Applications;
using Oblafen.DataTypes;
using Oblafen.Ftdi;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;
using Oblafen.Log;
using Oblafen.Metadata;
using Oblafen.Strings;
using Oblafen.Telemetry.Tracing;
using Application = System.Windows.Application;
using Encoding = System.Text.Encoding;

namespace ComGuruTerminal.ComDevices;

[Metadata("Type", "FTDI")]
[Metadata("Manufacturer", "FTDI")]
[Metadata("Library", "Oblafen.Ftdi")]
[PropertyMetadata("Port", "Identifier")]
public sealed class FtdiDevice : ComDeviceBase, IComDevice
{
#region Private Fields

    readonly ComDeviceConfiguration configuration;
    readonly ILogger logger;
    readonly ITracing tracing;
    /// <summary>
    /// Subscriptions made by Open; a new set replaces this on each Open, and Dispose disposes it.
    /// </summary>
    CompositeDisposable disposables;
    /// <summary>
    /// Last value written through DTR; its getter returns this stored value rather than reading the
    /// port, and rts works the same way for RTS.
    /// </summary>
    bool dtr = false;
    ID2xxDevice Port;
    bool rts = false;

#endregion

#region Public Constructors

    public FtdiDevice(ComDeviceConfiguration configuration)
        : base(configuration)
    {
        Identifier = configuration.Identifier;
        this.configuration = configuration;
        logger = LoggerFactory.GetLogger<FtdiDevice>();
        tracing = TracingFactory.GetTracer<FtdiDevice>();
        disposables = [];
        Port = new NullFtdiDevice();
    }

#endregion

#region Public Properties

    /// <summary>
    /// Needs Application.Current to be an OblafenApplication providing ComGuruSettings. It yields
    /// one configuration per available port, keyed by the port's serial number, each with the
    /// configured baud-rate list and default.
    /// </summary>
    public static IEnumerable<ComDeviceConfiguration> AvailablePorts
    {
        get
        {
            var baudRates = ((OblafenApplication)Application.Current).GetService<ComGuruSettings>().BaudRates;
            var defaultBaudRate = ((OblafenApplication)Application.Current).GetService<ComGuruSettings>().DefaultBaudRate;

            return FtdiWrapper.AvailablePorts.Select(p =>
                 new ComDeviceConfiguration(p.SerialNumber, ComDeviceType.FTDI, baudRates, defaultBaudRate));
        }
    }

    /// <summary>
    /// CD, CTS, DSR and RI start false and change only in SerialPort_ModemPinChanged, so they hold
    /// the last reported modem status, not a live reading.
    /// </summary>
    public bool CD { get; private set; }

    public bool CTS { get; private set; }

    public bool DSR { get; private set; }

    public bool DTR
    {
        get => dtr;
        set
        {
            // The message is published on every set, even when the value is unchanged.
            dtr = value;
            Port.DtrEnable = value;
            OnHandshakeChanged($"DTR state has changed to {value}.");
        }
    }

    public ComDeviceConfiguration Configuration => configuration;

    public string Identifier { get; private set; }

    public bool RI { get; private set; }

    public bool RTS
    {
        get => rts;
        set
        {
            rts = value;
            Port.RtsEnable = value;
            OnHandshakeChanged($"RTS state has changed to {value}.");
        }
    }

#endregion

#region Public Methods

    public void Close()
    {
        // Only an open port is disposed here; on a closed port or the NullFtdiDevice placeholder,
        // Close does nothing.
        if (Port.IsOpen)
        {
            Port.Dispose();
        }
    }

    public void Dispose()
    {
        if (Port.IsOpen)
        {
            Port.Dispose();
        }
        disposables.Dispose();
        Port.Dispose();
        GC.SuppressFinalize(this);
    }

    public void Open()
    {
        using var trace = tracing.Start(nameof(Open));

        // The configuration's values are converted to the wrapper's own types, and the ending
        // string from dataEnding.GetEnding is passed in the settings as well.
        var parity = configuration.Parity.ToParity();
        var stopBits = configuration.StopBits.ToStopBits();
        var flowControl = configuration.Handshake.ToFlowControl();
        var dataBits = configuration.DataBits.ToDataBits();
        var settings = new SerialPortSettings((uint)configuration.BaudRate, dataBits, parity, stopBits, flowControl, 0x11, 0x13,
            Encoding.ASCII, dataEnding.GetEnding(), false, false);
        Port = new FtdiSerialPortWithHandshakes(configuration.Name, settings);
        disposables = [];
        // Port itself is observed for data notifications; LineStatus and ModemPinChanged feed the
        // fault and pin handlers.
        disposables.Add(Port.Subscribe(SerialPort_DataReceived));
        disposables.Add(Port.LineStatus.Subscribe(SerialPort_LineStatusChanged));
        disposables.Add(Port.ModemPinChanged.Subscribe(SerialPort_ModemPinChanged));
    }

    public Message SendData(string data, string source)
    {
        try
        {
            // The ending is added only to what is written, and the returned Message carries data
            // without it. Exceptions are logged and turned into an Error message, never rethrown.
            var sendData = AppendDataEnding(data);
            Port.Write(sendData);

            return new Message(data, MessageType.Outgoing, source);
        }
        catch (Exception ex)
        {
            logger.Error("Error sending data due to: {0}", ex.Message);
            return new Message($"Error sending data due to: {ex.Message}", MessageType.Error, source);
        }
    }

    public Message SendData(char[] data, string source, UnprintableCharacterView unprintable)
    {
        try
        {
            // Convert.ToByte throws OverflowException for any character above 255. ToArray runs
            // before Write, so such input produces the Error message below and nothing is written.
            var sendData = AppendDataEnding(data).Select(Convert.ToByte).ToArray();
            Port.Write(sendData);

            return new Message(data, MessageType.Outgoing, unprintable, source);
        }
        catch (Exception ex)
        {
            logger.Error("Error sending data due to: {0}", ex.Message);
            return new Message($"Error sending data due to: {ex.Message}", MessageType.Error, source);
        }
    }

#endregion

#region Private Methods

    /// <summary>
    /// The count argument is ignored. In None mode everything buffered is published at once, and
    /// otherwise everything buffered is read and each ending found publishes one line; a partial
    /// line waits for the next notification.
    /// </summary>
    void SerialPort_DataReceived(uint e)
    {
        if (dataEnding == DataEndings.None)
        {
            data.AddRange(Port.ReadAllBytes().Select(Convert.ToChar));
            DataReceived();
        }
        else
        {
            foreach (var character in Port.ReadAllBytes())
            {
                data.Add(Convert.ToChar(character));
                // The byte is passed as an int, so the CR and LF comparisons in
                // DataEndingDetection see the raw byte value.
                DataEndingDetection(character);
            }
        }
    }

    void SerialPort_LineStatusChanged(LineStatus e)
    {
        // Each flag is checked on its own, so one notification can publish several messages. A
        // break goes to HandshakeChanged, and the faults go to ErrorReceived.
        if (e.BreakInterrupt)
        {
            OnHandshakeChanged($"Break signal detected. Break state {e.BreakInterrupt}");
        }

        if (e.FramingError)
        {
            OnErrorReceived("Framing error detected.");
        }

        if (e.OverrunError)
        {
            OnErrorReceived("Overrun error detected.");
        }

        if (e.ParityError)
        {
            OnErrorReceived("Parity error detected.");
        }
    }

    void SerialPort_ModemPinChanged(ModemStatus e)
    {
        SetCD(e);
        SetCTS(e);
        SetDSR(e);
        SetRI(e);
    }

    void SetCD(ModemStatus modemStatus)
    {
        // Publishing only on a difference keeps repeated modem-status notifications from producing
        // duplicate messages.
        if (modemStatus.CDC != CD)
        {
            CD = modemStatus.CDC;
            OnHandshakeChanged($"Carrier detect state has changed to {CD}.");
        }
    }

    void SetCTS(ModemStatus modemStatus)
    {
        if (modemStatus.CTS != CTS)
        {
            CTS = modemStatus.CTS;
            OnHandshakeChanged($"Clear-to-send state has changed to {CTS}.");
        }
    }

    void SetDSR(ModemStatus modemStatus)
    {
        if (modemStatus.DSR != DSR)
        {
            DSR = modemStatus.DSR;
            OnHandshakeChanged($"Data-set-ready state has changed to {DSR}.");
        }
    }

    void SetRI(ModemStatus modemStatus)
    {
        // The same message is published whether RI rose or fell.
        if (modemStatus.RI != RI)
        {
            RI = modemStatus.RI;
            OnHandshakeChanged("Ring indicator.");
        }
    }

#endregion
}
