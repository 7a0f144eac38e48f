/*
 * CBus pin functions for the FT232H; values run from zero in declaration order.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum CBusEepromOptionForFT232H
{
  Tristate,
  RxLED,
  TxLED,
  TxRxLED,
  PowerEnable,
  Sleep,
  Drive0,
  Drive1,
  IoMode,
  TxDEN,
  Clock30MHz,
  Clock15MHz,
  Clock7_5MHz
};
