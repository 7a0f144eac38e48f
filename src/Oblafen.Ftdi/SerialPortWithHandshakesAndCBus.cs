/*
 * Combines the handshake port with CBus pin and bit-mode control. It derives from
 * SerialPortWithHandshakes, so it repeats the IControlBus members of SerialPortWithCBus, each
 * passing straight to FtdiWrapper with the inherited handle. After construction the line is
 * configured, the event listener is running, DTR and RTS are set and the CBus pins hold their
 * defaults.
 */
using Oblafen.Ftdi.Abstractions;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;

namespace Oblafen.Ftdi
{
    public class SerialPortWithHandshakesAndCBus : SerialPortWithHandshakes, IControlBus, ID2xxDevice
    {
        /// <summary>
        /// Each public constructor opens an FtdiHandle by index, serial number or native handle and
        /// then runs the private constructor below.
        /// </summary>
        public SerialPortWithHandshakesAndCBus(uint index, ISerialPortWithCBusSettings settings) : this(new FtdiHandle(index), settings)
        {
        }

        public SerialPortWithHandshakesAndCBus(string serialNumber, ISerialPortWithCBusSettings settings) : this(new FtdiHandle(serialNumber), settings)
        {
        }

        public SerialPortWithHandshakesAndCBus(nint handle, ISerialPortWithCBusSettings settings) : this(new FtdiHandle(handle), settings)
        {
        }

        /// <summary>
        /// Opens a default handle and uses default SerialPortWithCBusSettings for the line,
        /// handshakes and pins.
        /// </summary>
        public SerialPortWithHandshakesAndCBus() : this(new FtdiHandle(), new SerialPortWithCBusSettings())
        {
        }

        /// <summary>
        /// The base constructor has already applied these defaults. Here they are set again from
        /// the CBus settings instance, and the CBus pins are driven to their defaults.
        /// </summary>
        private SerialPortWithHandshakesAndCBus(FtdiHandle handle, ISerialPortWithCBusSettings settings) : base(handle, settings)
        {
            DtrEnable = settings.DefaultDtrState;
            RtsEnable = settings.DefaultRtsState;
            SetCbus(settings.DefaultDirections, settings.DefaultValues);
        }

        /// <summary>
        /// Queries the device each time; nothing is cached.
        /// </summary>
        public byte GetBitMode()
        {
            return FtdiWrapper.GetBitMode(deviceHandle);
        }

        public CBusDirections GetCBusDirections()
        {
            return FtdiWrapper.GetCBusDirections(deviceHandle);
        }

        public CBusValues GetCBusValues()
        {
            return FtdiWrapper.GetCBusValues(deviceHandle);
        }

        public void SetBitMode(byte mask, BitMode mode)
        {
            FtdiWrapper.SetBitMode(deviceHandle, mask, mode);
        }

        /// <summary>
        /// Sets directions and values in one call; the next two methods change only one of them.
        /// </summary>
        public void SetCbus(CBusDirections directions, CBusValues values)
        {
            FtdiWrapper.SetCbus(deviceHandle, directions, values);
        }

        public void SetCbusDirection(CBusDirections directions)
        {
            FtdiWrapper.SetCbusDirection(deviceHandle, directions);
        }

        public void SetCbusValue(CBusValues values)
        {
            FtdiWrapper.SetCbusValue(deviceHandle, values);
        }
    }
}
