/*
 * Stop-bit setting: One is 0 and Two is 2.
 */
using System;

namespace Oblafen.Ftdi.DataTypes;

[Flags]
public enum StopBits : byte
{
  One = 0,
  Two = 2,
}
