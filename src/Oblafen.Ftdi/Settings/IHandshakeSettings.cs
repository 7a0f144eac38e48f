/*
 * Default DTR and RTS output states to use when a port is set up.
 */
namespace Oblafen.Ftdi.Settings;

public interface IHandshakeSettings
{
  bool DefaultDtrState { get; set; }
  bool DefaultRtsState { get; set; }
}
