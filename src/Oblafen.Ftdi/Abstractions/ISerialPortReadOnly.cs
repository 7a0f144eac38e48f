/*
 * Receive side of a port: clearing the RX buffer, reading bytes or text by count, line or
 * delimiter, and observing uint notifications.
 */
using System;

namespace Oblafen.Ftdi.Abstractions;

public interface ISerialPortReadOnly : IObservable<uint>
{
  void ClearRXBuffer();
  byte[] ReadAllBytes();
  string ReadAllString();
  byte ReadByte();
  byte[] ReadBytes(uint bytesToRead);
  string ReadLine();
  string ReadTo(string value);
}
