using System;

namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// As FT_GetModemStatus returns them, the second byte holds line errors and the high four bits of
/// the low byte hold modem lines. FramingError and OverrunError are declared out of bit order.
/// </summary>
[Flags]
public enum StatusFlags : uint
{
  BreakInterrupt    = 0b_0001_0000_0000_0000,
  FramingError      = 0b_0000_1000_0000_0000,
  OverrunError      = 0b_0000_0010_0000_0000,
  ParityError       = 0b_0000_0100_0000_0000,
  ClearToSend       = 0b_0001_0000,
  DataSetReady      = 0b_0010_0000,
  RingIndicator     = 0b_0100_0000,
  CarrierDetect     = 0b_1000_0000,
};
