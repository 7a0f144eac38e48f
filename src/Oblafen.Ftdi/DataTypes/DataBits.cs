/*
 * Data bits per character; each member's value equals its bit count.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum DataBits : byte
{
  Eight = 8,
  Seven = 7,
}
