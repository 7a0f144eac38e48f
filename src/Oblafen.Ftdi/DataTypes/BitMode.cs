/*
 * Bit-mode selector where each mode is a single distinct bit and Reset is zero.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum BitMode : byte
{
  Reset          = 0x00,
  BitBang        = 0x01,
  MPSSE          = 0x02,
  SyncBitBang    = 0x04,
  McuHost        = 0x08,
  FastSerial     = 0x10,
  CbusBitBang    = 0x20,
  SyncFiFo       = 0x40,
}
