using ComGuruTerminal.Devices;

namespace ComGuruTerminal.VirtualDevices;

/// <summary>
/// The simulated device side: what it sends reaches the terminal as received data.
/// </summary>
public interface IVirtualDeviceService : IDeviceManager
{
}
