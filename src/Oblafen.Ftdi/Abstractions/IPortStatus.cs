/*
 * Exposes port info and open state, and line status both as a one-off read and as an observable
 * stream.
 */
using System;
using System.Reactive.Linq;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Abstractions;

public interface IPortStatus
{
  SerialPortInfo Info { get; }

  bool IsOpen { get; }

  IObservable<LineStatus> LineStatus { get; }

  LineStatus GetLineStatus();
}
