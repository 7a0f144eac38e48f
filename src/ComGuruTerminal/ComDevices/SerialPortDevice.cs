/*
 * Wraps a System.IO.Ports.SerialPort built from the configuration, using Latin1 encoding so each
 * byte maps to one character. The port's DataReceived, ErrorReceived and PinChanged events are
 * attached in the constructor and detached in Dispose, and SerialPort raises them on a secondary
 * thread, not the UI thread. Received characters go into the shared buffer and through the base
 * line-ending detection. Errors and pin changes become text on ErrorReceived and HandshakeChanged.
 * Open clears the closing flag that Close sets, so the same instance can be opened again after a
 * Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using Oblafen.Applications;
using Oblafen.DataTypes;
using Oblafen.Log;
using Oblafen.Metadata;
using Oblafen.Strings;
using Oblafen.Telemetry.Tracing;
using SerialPort = System.IO.Ports.SerialPort;
using Convert = System.Convert;
using SerialDataReceivedEventArgs = System.IO.Ports.SerialDataReceivedEventArgs;
using SerialError = System.IO.Ports.SerialError;
using SerialErrorReceivedEventArgs = System.IO.Ports.SerialErrorReceivedEventArgs;
using SerialPinChange = System.IO.Ports.SerialPinChange;
using SerialPinChangedEventArgs = System.IO.Ports.SerialPinChangedEventArgs;

namespace ComGuruTerminal.ComDevices;

[Metadata("Type", "Serial Port")]
[Metadata("Description", "Standard serial port communication.")]
[PropertyMetadata("Port", "Identifier")]
[PropertyMetadata("Configuration", "Identifier")]
public sealed class SerialPortDevice : ComDeviceBase, IComDevice
{
    static readonly ILogger logger = LoggerFactory.GetLogger<SerialPortDevice>();

    readonly ComDeviceConfiguration configuration;

    readonly SerialPort SerialPort;

    /// <summary>
    /// This flag is set before SerialPort.Close so that a DataReceived handler already running on
    /// the event thread stops reading from a port that is closing, and ends quietly when a read
    /// fails because the port closed under it.
    /// </summary>
    bool closing;

    /// <summary>
    /// Ring state is derived from Ring events rather than read from the port; it starts false.
    /// </summary>
    bool ri;

    #region Public Properties

    /// <summary>
    /// Needs Application.Current to be an OblafenApplication providing ComGuruSettings; it yields
    /// one configuration per name returned by SerialPort.GetPortNames.
    /// </summary>
    static public IEnumerable<ComDeviceConfiguration> AvailablePorts
    {
        get
        {
            var baudRates = ((OblafenApplication)Application.Current).GetService<ComGuruSettings>().BaudRates;
            var defaultBaudRate = ((OblafenApplication)Application.Current).GetService<ComGuruSettings>().DefaultBaudRate;

            return SerialPort.GetPortNames().Select(p =>
                new ComDeviceConfiguration(p, ComDeviceType.SerialPort, baudRates, defaultBaudRate));
        }
    }

    /// <summary>
    /// CD, CTS and DSR read the live pin state; SerialPort throws InvalidOperationException for
    /// these while the port is not open.
    /// </summary>
    public bool CD => SerialPort.CDHolding;

    public bool CTS => SerialPort.CtsHolding;

    public DataEndings DataEndings => dataEnding;

    public bool DSR => SerialPort.DsrHolding;

    public bool DTR
    {
        get => SerialPort.DtrEnable;
        set
        {
            // Writes straight to the port and publishes a message even if the value did not
            // change; the getter reads back the port's own setting.
            SerialPort.DtrEnable = value;
            OnHandshakeChanged($"DTR state has changed to {value}.");
        }
    }

    /// <summary>
    /// Fixed at construction from configuration.Identifier.
    /// </summary>
    public string Identifier => SerialPort.PortName;

    public bool RI => ri;
    public bool RTS
    {
        get => SerialPort.RtsEnable;
        set
        {
            SerialPort.RtsEnable = value;
            OnHandshakeChanged($"RTS state has changed to {value}.");
        }
    }
    public ComDeviceConfiguration Configuration => configuration;
    #endregion
    readonly ITracing tracer = TracingFactory.GetTracer<SerialPortDevice>();
    /// <summary>
    /// Only configures the port and attaches handlers; nothing is opened until Open is called.
    /// </summary>
    public SerialPortDevice(ComDeviceConfiguration configuration) : base(configuration)
    {
        using var trace = tracer.Start(".ctor");

        this.configuration = configuration;
        SerialPort = new SerialPort(configuration.Identifier, configuration.BaudRate, configuration.Parity,
            configuration.DataBits, configuration.StopBits);
        SerialPort.Handshake = configuration.Handshake;
        // One byte per character both ways, so the hex terminal's bytes up to 255 pass unchanged.
        SerialPort.Encoding = System.Text.Encoding.Latin1;
        SerialPort.DataReceived += SerialPort_DataReceived;
        SerialPort.ErrorReceived += SerialPort_ErrorReceived;
        SerialPort.PinChanged += SerialPort_PinChanged;
    }

    #region Public Methods

    public void Close()
    {
        try
        {
            // The wait cursor covers SerialPort.Close and is cleared in finally, whether Close
            // succeeds or not.
            Mouse.OverrideCursor = Cursors.Wait;
            closing = true;
            SerialPort.Close();
            logger.Information("Serial device disconnect.");
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed here, unlike in Open, which rethrows.
            logger.Error("Error closing serial port due to: {0}", ex.Message);
        }
        finally
        {
            Mouse.OverrideCursor = null;
        }
    }

    public void Dispose()
    {
        // The port is closed only if it is open, so calling Dispose after Close does not close it
        // twice.
        if (SerialPort.IsOpen)
        {
            SerialPort.Close();
        }
        SerialPort.DataReceived -= SerialPort_DataReceived;
        SerialPort.ErrorReceived -= SerialPort_ErrorReceived;
        SerialPort.PinChanged -= SerialPort_PinChanged;
        SerialPort.Dispose();
        GC.SuppressFinalize(this);
    }

    public void Open()
    {
        using var trace = tracer.Start(nameof(Open));

        try
        {
            SerialPort.Open();
            // closing is cleared only after a successful open. A failed Open logs and rethrows,
            // leaving the flag as it was.
            closing = false;
            logger.Information("Serial device connected.");
        }
        catch (Exception ex)
        {
            logger.Error("Error opening serial port due to: {0}", ex.Message);
            throw;
        }
    }

    public Message SendData(string data, string source)
    {
        try
        {
            // The returned Message carries data without the appended ending. Write failures,
            // including writing to a closed port, become an Error message rather than an
            // exception.
            var sendData = AppendDataEnding(data);
            SerialPort.Write(sendData);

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
            // Only characters up to 255 fit through this path without change. SerialPort.Write
            // with a char array encodes using the port Encoding, Latin1.
            var sendData = AppendDataEnding(data);
            SerialPort.Write(sendData, 0, sendData.Length);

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

    void SerialPort_DataReceived(object? sender, SerialDataReceivedEventArgs e)
    {
        // Only exceptions raised while closing is set are caught below; any other exception
        // propagates out of the event handler.
        try
        {
            // closing is checked again before each read, and bytes that arrive during the loop are
            // consumed in this same call.
            while (!closing && SerialPort.BytesToRead > 0)
            {
                // With Latin1, ReadChar consumes one byte and returns a value from 0 to 255.
                var character = SerialPort.ReadChar();
                data.Add((char)character);

                // Every character is passed on: an ending character ends the line, and in CR LF
                // mode any other character between CR and LF breaks the pair.
                DataEndingDetection(character);
            }
        }
        catch (Exception) when (closing)
        {
            // Close ran between the check and the read; the port is gone, so the handler ends.
            return;
        }


        // In None mode there is no ending to wait for, so everything gathered in this event
        // becomes one message; message boundaries then follow how SerialPort groups incoming bytes
        // into events. The early return in the catch skips this and leaves the buffer unpublished.
        if (dataEnding == DataEndings.None)
        {
            DataReceived();
        }
    }

    void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        // e.EventType is a SerialError value, so subscribers receive its name, such as Frame or
        // Overrun.
        logger.Error("Error received due to: {0}", e.EventType);
        OnErrorReceived(e.EventType.ToString());
    }

    void SerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
    {
        // Each message reads the port's pin state at the time the handler runs.
        var message = e.EventType switch
        {
            SerialPinChange.Break => $"Break signal detected. Break state {SerialPort.BreakState}",
            SerialPinChange.CDChanged => $"Carrier detect state has changed to {SerialPort.CDHolding}.",
            SerialPinChange.CtsChanged => $"Clear-to-send state has changed to {SerialPort.CtsHolding}.",
            SerialPinChange.DsrChanged => $"Data-set-ready state has changed to {SerialPort.DsrHolding}.",
            SerialPinChange.Ring => "Ring indicator.",
            _ => "Unknown pin change detected.",
        };

        if (e.EventType == SerialPinChange.Ring)
        {
            // Ring events only flip ri, so RI alternates: true after the first Ring, false after
            // the second, and so on.
            ri = !ri;
        }

        OnHandshakeChanged(message);
    }

    #endregion
}
