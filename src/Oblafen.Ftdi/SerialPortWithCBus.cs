/*
 * Adds CBus pin control and bit-mode access to SerialPortModem. Each IControlBus member passes its
 * arguments straight to FtdiWrapper with the inherited device handle and keeps no state, so the
 * getters always query the device. The port is fully configured and its event listener is running
 * before any CBus call is made.
 */
using Oblafen.Ftdi.Abstractions;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;

namespace Oblafen.Ftdi
{
    public class SerialPortWithCBus : SerialPortModem, IControlBus
    {
        /// <summary>
        /// Takes a uint index, while the SerialPortModem constructor takes an int and casts it.
        /// </summary>
        public SerialPortWithCBus(uint index, INullModemWithCBusSettings settings) : this(new FtdiHandle(index), settings)
        {
        }

        public SerialPortWithCBus(string serialNumber, INullModemWithCBusSettings settings) : this(new FtdiHandle(serialNumber), settings)
        {
        }

        public SerialPortWithCBus(nint handle, INullModemWithCBusSettings settings) : this(new FtdiHandle(handle), settings)
        {
        }

        /// <summary>
        /// Opens a default handle and uses default NullModemWithCBusSettings for both line and
        /// pins.
        /// </summary>
        public SerialPortWithCBus() : this(new FtdiHandle(), new NullModemWithCBusSettings())
        {
        }

        /// <summary>
        /// All public constructors end here. The CBus settings are passed to the base as plain
        /// null-modem settings for line setup, then the CBus pins are driven to their defaults.
        /// </summary>
        private SerialPortWithCBus(FtdiHandle handle, INullModemWithCBusSettings settings) : base(handle, settings)
        {
            SetCbus(settings.DefaultDirections, settings.DefaultValues);
        }

        public byte GetBitMode()
        {
            return FtdiWrapper.GetBitMode(deviceHandle);
        }

        public void SetBitMode(byte mask, BitMode mode)
        {
            FtdiWrapper.SetBitMode(deviceHandle, mask, mode);
        }

        /// <summary>
        /// Sets directions and values in one call; SetCbusDirection and SetCbusValue change only
        /// one of them.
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

        public CBusDirections GetCBusDirections()
        {
            return FtdiWrapper.GetCBusDirections(deviceHandle);
        }

        public CBusValues GetCBusValues()
        {
            return FtdiWrapper.GetCBusValues(deviceHandle);
        }
    }
}
