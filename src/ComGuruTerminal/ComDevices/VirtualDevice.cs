/*
 * Stands in for a port with no hardware. Open and Close only log, and sends return an Outgoing
 * message without transmitting anything. HandshakeChanged and MessageReceived create a new Subject
 * on every access, and nothing feeds it, so subscribers never get values. DTR and RTS are plain
 * stored values, while CD, CTS, DSR and RI are always false.
 */
using System;
using System.IO.Ports;
using System.Reactive.Subjects;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Log;
using Oblafen.Metadata;
using Oblafen.Strings;
using Oblafen.Telemetry.Tracing;

namespace ComGuruTerminal.ComDevices;

[Metadata("Type", "Virtual device")]
public sealed class VirtualDevice : IComDevice
{
#region Private Fields

    static readonly ILogger logger = LoggerFactory.GetLogger<VirtualDevice>();
    readonly Handshake handshaking;

#endregion

#region Public Constructors

    readonly ITracing tracer = TracingFactory.GetTracer<VirtualDevice>();

    public VirtualDevice(ComDeviceConfiguration configuration)
    {
        using var trace = tracer.Start(".ctor");
        // Only the handshake setting from the configuration is kept.
        handshaking = configuration.Handshake;
    }

#endregion

#region Public Properties

    public bool CD => false;

    public bool CTS => false;

    public bool DSR => false;

    public bool DTR { get; set; }

    public IObservable<string> HandshakeChanged => new Subject<string>();

    public Handshake Handshaking => handshaking;

    /// <summary>
    /// Fixed identifier, independent of the configuration.
    /// </summary>
    public string Identifier => "VIRTUAL";

    public IObservable<char[]> MessageReceived => new Subject<char[]>();

    public bool RI => false;

    public bool RTS { get; set; }

#endregion

#region Public Methods

    public void Close()
    {
        logger.Information("Virtual device disconnected.");
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public void Open()
    {
        logger.Information("Virtual device connected.");
    }

    public Message SendData(string data, string source)
    {
        return new Message(data, MessageType.Outgoing, source);
    }

    public Message SendData(char[] data, string source, UnprintableCharacterView unprintable)
    {
        return new Message(data, MessageType.Outgoing, unprintable, source);
    }

#endregion
}
