using System.IO.Ports;
using Oblafen.DataTypes;

namespace ComGuruTerminal.Devices;

/// <summary>
/// A device that can be connected, with the line settings to open it with. The name is the port
/// name, the FTDI serial number or the virtual device's name, and identifies the device.
/// </summary>
public sealed class ComDeviceConfiguration
{
    public ComDeviceConfiguration(string name, ComDeviceType type, List<int> baudRates, int defaultBaudRate)
    {
        Name = name;
        Type = type;
        BaudRates = baudRates;
        BaudRate = defaultBaudRate;
    }

    public string Name { get; }

    public string Identifier => Name;

    public ComDeviceType Type { get; }

    public List<int> BaudRates { get; }

    public int BaudRate { get; set; }

    public Parity Parity { get; set; } = Parity.None;

    public int DataBits { get; set; } = 8;

    public StopBits StopBits { get; set; } = StopBits.One;

    public Handshake Handshake { get; set; } = Handshake.None;

    public DataEndings DataEnding { get; set; } = DataEndings.LF;

    public override string ToString() => $"{Name} ({Type})";
}
