/*
 * Holds a read-only snapshot of a port's line settings together with the device's description and
 * serial number. The constructor reads each setting once, so later changes to the settings object
 * are not seen through an existing instance.
 */
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;
using System.Text;

namespace Oblafen.Ftdi
{
    public class SerialPortInfo
    {
        /// <summary>
        /// The description and serial number come from the caller, such as the device query in
        /// SerialPortModem or fixed values in NullSerialPort, not from settings.
        /// </summary>
        public SerialPortInfo(INullModemSettings settings, string description, string serialNumber)
        {
            BaudRate = settings.BaudRate;
            DataBits = settings.DataBits;
            Description = description;
            Encoding = settings.Encoding;
            FlowControl = settings.FlowControl;
            NewLine = settings.NewLine;
            Parity = settings.Parity;
            SerialNumber = serialNumber;
            StopBits = settings.StopBits;
            XOff = settings.XOff;
            XOn = settings.XOn;
        }

        public uint BaudRate { get; }
        public DataBits DataBits { get; }
        public string Description { get; }
        public Encoding Encoding { get; }
        public FlowControl FlowControl { get; }
        public string NewLine { get; }
        public Parity Parity { get; }
        public string SerialNumber { get; }
        public StopBits StopBits { get; }
        public byte XOff { get; }
        public byte XOn { get; }
    }
}
