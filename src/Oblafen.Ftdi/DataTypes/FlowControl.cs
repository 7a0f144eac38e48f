/*
 * Flow-control flags; None is zero and each handshake type uses its own bit.
 */
using System;

namespace Oblafen.Ftdi.DataTypes;

[Flags]
public enum FlowControl : ushort
{
  None    = 0x0000,
  RtsCts  = 0x0100,
  DtrDsr  = 0x0200,
  XOnXOff = 0x0400,
}
