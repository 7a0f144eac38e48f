using System.Runtime.InteropServices.WindowsRuntime;
using Oblafen.License;

namespace Oblafen.License.Windows;

/// <summary>
/// Class <c>InfoHelper</c> is used to retrieve information about the os and hardware of the local device.
/// </summary>
public class InfoHelper
{
    /// <summary>
    /// Cached for the process lifetime, so hardware changes after the first call are not seen until
    /// restart; there is no locking, so concurrent first calls may each query WMI.
    /// </summary>
    private static DeviceInfo? device;
    private static SystemInfo? system;

    /// <summary>
    /// Method <c>GetDeviceInfo</c> returns information about the hardware of the local device.
    /// </summary>
    /// <returns>Instance of <c>DeviceInfo</c> containing the hardware information of the local device.</returns>
    public static DeviceInfo GetDeviceInfo()
    {
        if (device is null)
        {
            // Combining the ManagementObject with a query makes it possible to retrieve any property from any class.
            // Querying multiple different hardware components makes spoofing a single component useless.
            string motherboardOEM = ManagementHelper.GetProperty("SELECT Manufacturer FROM Win32_BaseBoard");
            // Each query keeps only the first returned row, so on multi-socket, multi-adapter or
            // multi-disk machines the value depends on WMI enumeration order.
            string motherboardProductName = ManagementHelper.GetProperty("SELECT Product FROM Win32_BaseBoard");
            string motherboardSerialNumber = ManagementHelper.GetProperty("SELECT SerialNumber FROM Win32_BaseBoard");
            string processorId = ManagementHelper.GetProperty("SELECT ProcessorId FROM Win32_Processor");
            string processorName = ManagementHelper.GetProperty("SELECT Name FROM Win32_Processor");
            // Only physical adapters are considered, and the first one returned is used; an empty
            // string results when none is present.
            string macAddress = ManagementHelper.GetProperty("SELECT MACAddress FROM Win32_NetworkAdapter WHERE PhysicalAdapter='True'");
            // The verbatim string yields DeviceID='\\\\.\\PHYSICALDRIVE0', since WQL needs doubled
            // backslashes inside a literal; only the first physical drive is read.
            string hddId = ManagementHelper.GetProperty(@"SELECT SerialNumber FROM Win32_DiskDrive WHERE DeviceID='\\\\.\\PHYSICALDRIVE0'");

            device = new DeviceInfo(
                motherboardOEM,
                motherboardProductName,
                motherboardSerialNumber,
                processorId,
                processorName,
                macAddress,
                hddId
            );
        }

        return device;
    }

    /// <summary>
    /// Method <c>GetSystemInfo</c> returns information about the operating system of the local device.
    /// </summary>
    /// <returns>Instance of <c>SystemInfo</c> containing the system information of the local device.</returns>
    public static SystemInfo GetSystemInfo()
    {
        if (system is null)
        {
            // The publisher-scoped id is the same for apps of one publisher on this device; it is
            // stored Base64-encoded so it can be compared as a string.
            system = new SystemInfo(Convert.ToBase64String(global::Windows.System.Profile.SystemIdentification.GetSystemIdForPublisher().Id.ToArray()));
        }

        return system;
    }
}
