/*
 * Pin direction as a single bit: 0 is input, 1 is output.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum Direction : byte
{
  Input  = 0b0,
  Output = 0b1,
}
