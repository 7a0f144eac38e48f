/*
 * Holds a machine's hardware identifiers and compares them field by field with another device,
 * giving one named match flag per property.
 */
namespace Oblafen.License;

public record DeviceInfo(string BoardManufacturer, string BoardName, string BoardSerial, string CpuId, string CpuName, string NetworkMac, string DriveSerial)
{
    /// <summary>
    /// Strings compare by ordinal value, so a difference in case or whitespace counts as a
    /// mismatch.
    /// </summary>
    public MatchCollection Compare(DeviceInfo device) =>
    new()
    {
        { "BoardManufacturer", BoardManufacturer == device.BoardManufacturer },
        { "BoardName", BoardName == device.BoardName },
        { "BoardSerial", BoardSerial == device.BoardSerial },
        { "CpuId", CpuId == device.CpuId },
        { "CpuName", CpuName == device.CpuName },
        { "NetworkMac", NetworkMac == device.NetworkMac },
        { "DriveSerial", DriveSerial == device.DriveSerial }
    };
}
