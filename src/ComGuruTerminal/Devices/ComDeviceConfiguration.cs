using System.IO.Ports;
using Oblafen.DataTypes;

namespace ComGuruTerminal.Devices;

/// <summary>
/// A device that can be connected, with the line settings to open it with. The name is the port
/// name, the FTDI serial number or the virtual device's name, and identifies the device.
/// </summary>
public sealed class ComDeviceConfiguration : ViewModelBase
{
    private List<int> baudRates;
    private int baudRate;

    public ComDeviceConfiguration(string name, ComDeviceType type, List<int> baudRates, int defaultBaudRate)
    {
        Name = name;
        Type = type;
        this.baudRates = baudRates;
        baudRate = defaultBaudRate;
    }

    public string Name { get; }

    public string Identifier => Name;

    public ComDeviceType Type { get; }

    /// <summary>
    /// The rates offered; the settings' list, replaced when the settings change it.
    /// </summary>
    public List<int> BaudRates
    {
        get => baudRates;
        set
        {
            baudRates = value;
            RaisePropertyChange(nameof(BaudRates));
        }
    }

    public int BaudRate
    {
        get => baudRate;
        set
        {
            baudRate = value;
            RaisePropertyChange(nameof(BaudRate));
        }
    }

    public Parity Parity { get; set; } = Parity.None;

    public int DataBits { get; set; } = 8;

    public StopBits StopBits { get; set; } = StopBits.One;

    public Handshake Handshake { get; set; } = Handshake.None;

    public DataEndings DataEnding { get; set; } = DataEndings.LF;

    public override string ToString() => $"{Name} ({Type})";
}
