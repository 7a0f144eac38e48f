/*
 * Flags naming which device key an open call matches on.
 */
using System;

namespace Oblafen.Ftdi.DataTypes;

[Flags]
public enum OpenCode : uint
{
  BySerialNumber = 0x00000001,
  ByDescription  = 0x00000002,
  ByLocation     = 0x00000004,
}
