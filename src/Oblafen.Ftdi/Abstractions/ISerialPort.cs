/*
 * Adds transmit operations to the read-only port: clearing the TX buffer and writing raw bytes,
 * text, or text with a line ending.
 */
using System;

namespace Oblafen.Ftdi.Abstractions;

public interface ISerialPort : ISerialPortReadOnly, IObservable<uint>
{
  void ClearTXBuffer();
  void Write(byte[] data);
  void Write(string text);
  void WriteLine(string text);
}
