/*
 * Handshake lines: modem input status read on demand or watched as a change stream, with DTR and
 * RTS as settable flags.
 */
using System;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Abstractions;

public interface IHandshakes
{
  IObservable<ModemStatus> ModemPinChanged { get; }
  ModemStatus GetModemStatus();

  bool DtrEnable { get; set; }
  bool RtsEnable { get; set; }
}
