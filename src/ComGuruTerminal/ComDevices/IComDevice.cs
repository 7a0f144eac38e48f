using System.IO.Ports;
using ComGuruTerminal.Messages;
using Oblafen.Strings;

namespace ComGuruTerminal.ComDevices;

/// <summary>
/// A device the device manager can open, send to and receive from.
/// </summary>
public interface IComDevice : IDisposable
{
    bool CD { get; }
    bool CTS { get; }
    bool DSR { get; }
    bool DTR { get; set; }
    IObservable<string> HandshakeChanged { get; }
    Handshake Handshaking { get; }
    string Identifier { get; }
    IObservable<char[]> MessageReceived { get; }
    bool RI { get; }
    bool RTS { get; set; }

    void Close();
    void Open();
    Message SendData(string data, string source);
    Message SendData(char[] data, string source, UnprintableCharacterView unprintable);
}
