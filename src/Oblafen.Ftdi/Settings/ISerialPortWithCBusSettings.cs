namespace Oblafen.Ftdi.Settings;

/// <summary>
/// Line and handshake settings plus the CBUS defaults.
/// </summary>
public interface ISerialPortWithCBusSettings : ISerialPortSettings, ICBusSettings
{
}
