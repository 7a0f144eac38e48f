/*
 * Parity choices with fixed codes from None at 0 through Space at 4.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum Parity : byte
{
  None = 0,
  Odd = 1,
  Even = 2,
  Mark = 3,
  Space = 4,
}
