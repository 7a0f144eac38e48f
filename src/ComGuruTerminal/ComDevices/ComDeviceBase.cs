/*
 * Shared base for the port devices. It holds the configured line ending, a character buffer that
 * subclasses fill with received characters, and three Rx subjects that are exposed only as
 * read-only observables. A subclass adds each incoming character to data and then passes it to
 * DataEndingDetection. That method calls DataReceived once the configured ending is complete, and
 * DataReceived publishes a copy of the buffer on MessageReceived and empties it. Subclasses report
 * line faults and pin changes through OnErrorReceived and OnHandshakeChanged.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ComGuruTerminal.Devices;
using Oblafen.DataTypes;

namespace ComGuruTerminal.ComDevices;

public abstract class ComDeviceBase
{
#region Protected Fields

    /// <summary>
    /// Receive buffer shared with subclasses; it keeps growing until an ending is detected or a
    /// subclass flushes it through DataReceived.
    /// </summary>
    protected readonly List<char> data;
    protected readonly DataEndings dataEnding;
    readonly Subject<string> errorReceived;
    readonly Subject<string> handshakeChanged;
    readonly Subject<char[]> messageReceived;

    /// <summary>
    /// Carries CR LF state between calls: true only while the last character seen was CR.
    /// </summary>
    bool crSeen;

#endregion

#region Protected Constructors

    protected ComDeviceBase(ComDeviceConfiguration configuration)
    {
        Handshaking = configuration.Handshake;
        data = [];
        dataEnding = configuration.DataEnding;
        errorReceived = new Subject<string>();
        handshakeChanged = new Subject<string>();
        messageReceived = new Subject<char[]>();
    }

#endregion

#region Public Properties

    public IObservable<string> ErrorReceived => errorReceived.AsObservable();

    public IObservable<string> HandshakeChanged => handshakeChanged.AsObservable();

    public Handshake Handshaking { get; }

    public IObservable<char[]> MessageReceived => messageReceived.AsObservable();

#endregion

#region Protected Methods

    protected char[] AppendDataEnding(char[] data)
    {
        return data.AppendDataEnding(dataEnding);
    }

    protected string AppendDataEnding(string data)
    {
        return data.AppendDataEnding(dataEnding);
    }

    /// <summary>
    /// The ending character is already in data when this runs, so published lines keep it. None has
    /// no case here, so in that mode callers must flush by calling DataReceived themselves. CRLF
    /// example: A, CR, LF publishes A CR LF. A, CR, B, LF publishes nothing, because B clears
    /// crSeen, and all four characters stay buffered.
    /// </summary>
    protected void DataEndingDetection(int character)
    {
        switch (dataEnding)
        {
            case DataEndings.CR:
                if (character == '\r')
                {
                    DataReceived();
                }

                break;
            case DataEndings.LF:
                if (character == '\n')
                {
                    DataReceived();
                }

                break;
            case DataEndings.CRLF:
                if (character == '\r')
                {
                    crSeen = true;
                }
                else if (character == '\n')
                {
                    if (crSeen)
                    {
                        DataReceived();
                        crSeen = false;
                    }
                }
                else
                {
                    crSeen = false;
                }

                break;
        }
    }

    protected void DataReceived()
    {
        // ToArray copies first, so the published array is not affected by the Clear that follows.
        OnMessageReceived(data.ToArray());
        data.Clear();
    }

    protected void OnErrorReceived(string message)
    {
        errorReceived.OnNext(message);
    }

    protected void OnHandshakeChanged(string message)
    {
        handshakeChanged.OnNext(message);
    }

    protected void OnMessageReceived(char[] message)
    {
        messageReceived.OnNext(message);
    }

#endregion
}
