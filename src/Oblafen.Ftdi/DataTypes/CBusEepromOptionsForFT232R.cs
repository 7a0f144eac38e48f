/*
 * CBus pin functions for the FT232R, numbered from zero, with TxDEN first.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum CBusEepromOptionsForFT232R
{
  TxDEN,
  PowerOn,
  RxLED,
  TxLED,
  TxRxLED,
  Sleep,
  Clock48MHz,
  Clock24MHz,
  Clock12MHz,
  Clock6MHz,
  IOMode,
  BitBangWrite,
  BitBangRead
};
