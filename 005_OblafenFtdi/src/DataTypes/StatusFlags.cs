using System;

namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// The low four bits hold line errors and the high four hold modem lines. FramingError and
/// OverrunError are declared out of bit order.
/// </summary>
[Flags]
public enum StatusFlags : uint
{
  BreakInterrupt    = 0b_0000_0001,
  FramingError      = 0b_0000_1000,
  OverrunError      = 0b_0000_0010,
  ParityError       = 0b_0000_0100,
  ClearToSend       = 0b_0001_0000,
  DataSetReady      = 0b_0010_0000,
  RingIndicator     = 0b_0100_0000,
  CarrierDetect     = 0b_1000_0000,
};
