using System;

namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// Both flags can be set at once.
/// </summary>
[Flags]
public enum DeviceFlags : uint
{
  /// <summary>
  /// Device is open.
  /// </summary>
  Opened  = 0x01,

  /// <summary>
  /// Device is enumerated as Hi-Speed USB.
  /// </summary>
  HiSpeed = 0x02,
};
