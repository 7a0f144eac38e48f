namespace Oblafen.Ftdi.Settings;

/// <summary>
/// Line settings plus the CBUS defaults.
/// </summary>
public interface INullModemWithCBusSettings : INullModemSettings, ICBusSettings
{
}
