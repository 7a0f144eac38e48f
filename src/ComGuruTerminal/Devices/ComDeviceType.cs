namespace ComGuruTerminal.Devices;

public enum ComDeviceType
{
    SerialPort,
    FTDI,
    /// <summary>
    /// ReloadDevices always adds one Virtual entry, named "Virtual device".
    /// </summary>
    Virtual
}
