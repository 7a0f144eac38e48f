/*
 * Event flags that can be ORed together into one uint mask.
 */
using System;

namespace Oblafen.Ftdi.DataTypes;

[Flags]
public enum EventType : uint
{
  RxChar = 0x00000001,
  ModemStatus = 0x00000002,
  LineStatus = 0x00000004
}
