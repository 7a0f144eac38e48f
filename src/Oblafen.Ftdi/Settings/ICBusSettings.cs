/*
 * Default CBus directions and values, read and written as one pair of settings.
 */
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Settings;

public interface ICBusSettings
{
  CBusDirections DefaultDirections { get; set; }
  CBusValues DefaultValues { get; set; }
}
