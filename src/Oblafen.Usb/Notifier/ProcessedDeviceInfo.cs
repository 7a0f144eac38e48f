/*
 * Parses a symbolic link split on '#': the second field yields VID and PID after dropping a
 * four-character prefix, the third is the serial, and DeviceId is rebuilt as "USB\" + second field
 * + "\" + serial. Links with fewer than three fields throw.
 */
namespace Oblafen.Usb.Notifier;

public class ProcessedDeviceInfo
{
    public ProcessedDeviceInfo(string symbolicLink)
    {
        this.SymbolicLink = symbolicLink;
        var parts = symbolicLink.Split('#');
        var deviceInfo = parts[1]; // VID_1515&PID_1030&MI_00
        // Only the first two pieces are used; splitting on '-' and '+' only affects where the PID
        // piece ends.
        var deviceInfoParts = deviceInfo.Split(['&', '-', '+']);
        var vid = deviceInfoParts[0]; // VID_1515
        this.VID = vid[4..]; // 1515
        var pid = deviceInfoParts[1]; // PID_1030
        this.PID = pid[4..]; // 1030

        this.Serial = parts[2]; // EW202006310012
        this.DeviceId = "USB\\" + deviceInfo + "\\" + this.Serial;
    }

    public string DeviceId { get; }

    public string PID { get; }

    public string Serial { get; }

    public string SymbolicLink { get; }

    public string VID { get; }
}
