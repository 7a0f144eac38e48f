/*
 * CBus pin functions for X-series parts; values run from zero in declaration order, so inserting
 * or reordering members shifts every later number.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum CBusEepromOptionForX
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
  Clock24MHz,
  Clock12MHz,
  Clock6MHz,
  BcdCharger,
  BcdChargerN,
  I2CTxE,
  I2CRxF,
  VBusSense,
  BitBangWrite,
  BitBangRead,
  TimeStamp,
  KeepAwake
}
