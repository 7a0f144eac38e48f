namespace Oblafen.Ftdi.Settings;

/// <summary>
/// Line settings plus the initial DTR and RTS levels.
/// </summary>
public interface ISerialPortSettings : INullModemSettings, IHandshakeSettings
{
}
