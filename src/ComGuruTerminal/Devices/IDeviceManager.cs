using System.IO.Ports;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Terminals;

namespace ComGuruTerminal.Devices;

/// <summary>
/// The connected device, its modem lines, and the messages it sends and receives.
/// </summary>
public interface IDeviceManager : ISendingDevice<string>, IMessageCollection<Message>, IDisposable
{
    /// <summary>Carrier detect line.</summary>
    bool CD { get; }
    /// <summary>Clear-to-send line.</summary>
    bool CTS { get; }
    /// <summary>Data-set-ready line.</summary>
    bool DSR { get; }
    /// <summary>Ring indicator line.</summary>
    bool RI { get; }
    /// <summary>Data-terminal-ready line; setting it toggles the device's line.</summary>
    bool DTR { get; set; }
    /// <summary>Request-to-send line; setting it toggles the device's line.</summary>
    bool RTS { get; set; }
    /// <summary>DTR may be toggled.</summary>
    bool DTREnabled { get; }
    /// <summary>RTS may be toggled: the handshake does not drive it.</summary>
    bool RTSEnabled { get; }
    /// <summary>Handshake of the connected device.</summary>
    Handshake Handshaking { get; }
    /// <summary>A device is open.</summary>
    bool IsConnected { get; }
    /// <summary>The connected device is the virtual device.</summary>
    bool VirtualDeviceConnected { get; }
    /// <summary>Identifier of the connected device.</summary>
    string DeviceIdentifier { get; }
    /// <summary>Metadata of the connected device, from its attributes.</summary>
    Dictionary<string, string> DeviceMetadata { get; }
    /// <summary>The devices that can be connected.</summary>
    ObservableCollection<ComDeviceConfiguration> AvailableDevices { get; }

    /// <summary>Sends the characters, with the line ending of the device.</summary>
    void SendData(char[] data, string source);
    /// <summary>Takes the text as data received from the device.</summary>
    void ReceiveData(string data);
    /// <summary>Takes the characters as data received from the device.</summary>
    void ReceiveData(char[] data);
    /// <summary>Opens the device; a device already open is closed first.</summary>
    void ConnectDevice(ComDeviceConfiguration device);
    /// <summary>Closes the connected device.</summary>
    void DisconnectDevice();
    /// <summary>Lists the devices anew.</summary>
    void ReloadDevices();
    /// <summary>Replaces the listed devices with the edited ones.</summary>
    void UploadEditedDevices(IEnumerable<ComDeviceConfiguration> devices);
}
