/*
 * Logic level of a single pin: Low is 0 and High is 1.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum Value : byte
{
  Low = 0,
  High = 1
}
