/*
 * Adds DTR and RTS control and modem-status notifications to SerialPortModem. Each setter drives
 * the pin through FtdiWrapper and then caches the value, so the getters return the last value
 * written rather than reading the device. The EventHandler override publishes modem status on
 * ModemStatus events and then lets the base handle received data and line status.
 */
using Oblafen.Ftdi.Abstractions;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Oblafen.Ftdi
{
    public class SerialPortWithHandshakes : SerialPortModem, IHandshakes
    {
        /// <summary>
        /// A field initializer runs before the base constructor, so this subject exists before the
        /// listener thread can call EventHandler.
        /// </summary>
        private readonly BehaviorSubject<ModemStatus> modemStatusSubject = new(new());
        public SerialPortWithHandshakes(uint index, ISerialPortSettings settings) : this(new FtdiHandle(index), settings)
        {
        }

        public SerialPortWithHandshakes(string serialNumber, ISerialPortSettings settings) : this(new FtdiHandle(serialNumber), settings)
        {
        }

        public SerialPortWithHandshakes(nint handle, ISerialPortSettings settings) : this(new FtdiHandle(handle), settings)
        {
        }

        public SerialPortWithHandshakes() : this(new FtdiHandle(), new SerialPortSettings())
        {
        }

        /// <summary>
        /// Protected so SerialPortWithHandshakesAndCBus can pass its own settings; the default pin
        /// states are applied after the base has configured the line.
        /// </summary>
        protected SerialPortWithHandshakes(FtdiHandle handle, ISerialPortSettings settings) : base(handle, settings)
        {
            DtrEnable = settings.DefaultDtrState;
            RtsEnable = settings.DefaultRtsState;
        }

        public bool DtrEnable
        {
            get => dtr;
            set
            {
                // The driver call comes first, so if it throws, the cached state keeps its old
                // value.
                FtdiWrapper.Dtr(deviceHandle, value);
                dtr = value;
            }
        }

        public IObservable<ModemStatus> ModemPinChanged => modemStatusSubject.AsObservable();

        public bool RtsEnable
        {
            get => rts;
            set
            {
                FtdiWrapper.Rts(deviceHandle, value);
                rts = value;
            }
        }

        public ModemStatus GetModemStatus()
        {
            return FtdiWrapper.GetModemStatus(deviceHandle);
        }

        protected override void EventHandler(DeviceStatus status)
        {
            if (status.EventStatus.HasFlag(EventType.ModemStatus))
            {
                modemStatusSubject.OnNext(FtdiWrapper.GetModemStatus(deviceHandle));
            }

            base.EventHandler(status);
        }

        /// <summary>
        /// Read as false only until the constructor applies the configured defaults.
        /// </summary>
        private bool dtr = false;
        private bool rts = false;
    }
}
