using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Abstractions;

/// <summary>
/// This controls the bit mode and the CBUS pins.
/// </summary>
public interface IControlBus
{
  /// <summary>
  /// Gets the current bit mode of the device.
  /// </summary>
  byte GetBitMode();

  /// <summary>
  /// Sets the bit mode of the device.
  /// </summary>
  void SetBitMode(byte mask, BitMode mode);

  /// <summary>
  /// Sets the cbus options on the EEPROM
  /// </summary>
  void SetCbus(CBusDirections directions, CBusValues values);

  /// <summary>
  /// Sets the cbus direction options on the EEPROM
  /// </summary>
  void SetCbusDirection(CBusDirections directions);

  /// <summary>
  /// Sets the cbus direction values on the EEPROM
  /// </summary>
  void SetCbusValue(CBusValues values);

  /// <summary>
  /// Gets the CBus direction options on the EEPROM
  /// </summary>
  CBusDirections GetCBusDirections();

  /// <summary>
  /// Gets the CBus values options on the EEPROM
  /// </summary>
  CBusValues GetCBusValues();
}
