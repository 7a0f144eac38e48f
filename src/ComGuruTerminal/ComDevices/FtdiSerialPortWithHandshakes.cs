/*
 * Adds the ID2xxDevice interface to SerialPortWithHandshakes so FtdiDevice can hold it as its
 * port.
 */
using Oblafen.DataTypes;
using Oblafen.Ftdi;
using Oblafen.Ftdi.Settings;

namespace ComGuruTerminal.ComDevices;

public class FtdiSerialPortWithHandshakes : SerialPortWithHandshakes, ID2xxDevice
{
    public FtdiSerialPortWithHandshakes(string portName, SerialPortSettings settings)
        : base(portName, settings)
    {
    }
}
