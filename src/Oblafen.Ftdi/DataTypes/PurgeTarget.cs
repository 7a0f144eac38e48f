/*
 * Purge targets as separate bits, so both buffers can be named together.
 */
using System;

namespace Oblafen.Ftdi.DataTypes;

[Flags]
public enum PurgeTarget : byte
{
  RxBuffer = 0x01,
  TxBuffer = 0x02,
}
