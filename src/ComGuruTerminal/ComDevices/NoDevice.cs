/*
 * Placeholder used when no device is selected. Open throws InvalidOperationException, both
 * SendData overloads log a warning and return an Error message instead of sending, and the DTR and
 * RTS setters log an error and discard the value. Every pin reads false, the identifier is empty,
 * and each observable access returns a fresh Subject that never emits.
 */
using System;
using System.IO.Ports;
using System.Reactive.Subjects;
using ComGuruTerminal.Messages;
using Oblafen.Log;
using Oblafen.Strings;

namespace ComGuruTerminal.ComDevices;

public sealed class NoDevice : IComDevice
{
    static readonly ILogger logger = LoggerFactory.GetLogger<NoDevice>();

    public bool CD => false;

    public bool CTS => false;

    public bool DSR => false;

    public bool DTR
    {
        get => false;
        set => logger.Error("No device connected");
    }
    public IObservable<string> HandshakeChanged => new Subject<string>();

    public Handshake Handshaking => Handshake.None;

    public string Identifier => string.Empty;

    public IObservable<char[]> MessageReceived => new Subject<char[]>();

    public bool RI => false;

    public bool RTS
    {
        get => false;
        set => logger.Error("No device connected");
    }

    /// <summary>
    /// Nothing to release, so Close is a no-op and, unlike Open, does not throw.
    /// </summary>
    public void Close()
    {
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public void Open()
    {
        throw new
            InvalidOperationException("Device has not been selected");
    }

    public Message SendData(string data, string source)
    {
        logger.Warning("No device connected");
        return new Message("No device connected", MessageType.Error, source);
    }

    public Message SendData(char[] data, string source, UnprintableCharacterView unprintable)
    {
        logger.Warning("No device connected");
        return new Message("No device connected", MessageType.Error, source);
    }
}
