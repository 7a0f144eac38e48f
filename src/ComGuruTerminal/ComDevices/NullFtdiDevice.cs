/*
 * Inert ID2xxDevice that FtdiDevice holds as its port before Open.
 */
using Oblafen.Ftdi;

namespace ComGuruTerminal.ComDevices;

public class NullFtdiDevice : NullSerialPortWithHandshakes, ID2xxDevice
{
    public NullFtdiDevice()
    {
    }
}
