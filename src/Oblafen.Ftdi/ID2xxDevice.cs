using System;
using Oblafen.Ftdi.Abstractions;

namespace Oblafen.Ftdi;

/// <summary>
/// A D2XX serial port with status and handshake lines, as the terminal uses it.
/// </summary>
public interface ID2xxDevice : ISerialPort, IPortStatus, IHandshakes, IDisposable
{
}
