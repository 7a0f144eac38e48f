/*
 * Stands in for a serial port when no FTDI device is attached. The properties report a closed
 * port, default settings and streams that emit one default value. Every other member throws
 * NotImplementedException with a shared message, apart from Dispose, which only sets a flag. The
 * three subclasses add the CBus interface, the handshake interface, or both, in the same way.
 * Callers can therefore hold a placeholder of the same shape as each real port class and check
 * IsOpen before calling anything.
 */
using Oblafen.Ftdi.Abstractions;
using Oblafen.Ftdi.DataTypes;
using System;
using System.Reactive.Subjects;

namespace Oblafen.Ftdi
{
    public class NullSerialPort : ISerialPort
    {
        /// <summary>
        /// The one message thrown by every failing member, subclasses included; Info also shows it
        /// as the device description.
        /// </summary>
        protected const string exceptionString = "No device connected";

        /// <summary>
        /// A new SerialPortInfo is built on each read from default SerialPortSettings, with the
        /// message as description and "0" as serial number, so code that shows port details still
        /// has values.
        /// </summary>
        public SerialPortInfo Info => new(new Settings.SerialPortSettings(), exceptionString, "0");

        /// <summary>
        /// Always false; this is the guard callers can test before reaching any of the throwing
        /// members.
        /// </summary>
        public bool IsOpen => false;

        /// <summary>
        /// Each read returns a new BehaviorSubject seeded with a default LineStatus, so a
        /// subscriber gets that single default value at once and nothing after it.
        /// </summary>
        public IObservable<LineStatus> LineStatus => new BehaviorSubject<LineStatus>(new());

        public void ClearRXBuffer()
        {
            throw new NotImplementedException(exceptionString);
        }

        public void ClearTXBuffer()
        {
            throw new NotImplementedException(exceptionString);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public LineStatus GetLineStatus()
        {
            throw new NotImplementedException(exceptionString);
        }

        public byte[] ReadAllBytes()
        {
            throw new NotImplementedException(exceptionString);
        }

        public string ReadAllString()
        {
            throw new NotImplementedException(exceptionString);
        }

        public byte ReadByte()
        {
            throw new NotImplementedException(exceptionString);
        }

        public byte[] ReadBytes(uint bytesToRead)
        {
            throw new NotImplementedException(exceptionString);
        }

        public string ReadLine()
        {
            throw new NotImplementedException(exceptionString);
        }

        public string ReadTo(string value)
        {
            throw new NotImplementedException(exceptionString);
        }

        /// <summary>
        /// Unlike LineStatus, the received-data stream is not faked: subscribing throws.
        /// </summary>
        public IDisposable Subscribe(IObserver<uint> observer)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void Write(byte[] data)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void Write(string text)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void WriteLine(string text)
        {
            throw new NotImplementedException(exceptionString);
        }

        private bool disposedValue;

        /// <summary>
        /// Nothing is held here, so disposing only records the state; repeated calls do nothing
        /// more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }

    /// <summary>
    /// Adds IControlBus; each bit-mode and CBus member throws the shared message.
    /// </summary>
    public class NullSerialPortWithCBus : NullSerialPort, IControlBus
    {
        public byte GetBitMode()
        {
            throw new NotImplementedException(exceptionString);
        }

        public CBusDirections GetCBusDirections()
        {
            throw new NotImplementedException(exceptionString);
        }

        public CBusValues GetCBusValues()
        {
            throw new NotImplementedException(exceptionString);
        }

        public void SetBitMode(byte mask, BitMode mode)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void SetCbus(CBusDirections directions, CBusValues values)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void SetCbusDirection(CBusDirections directions)
        {
            throw new NotImplementedException(exceptionString);
        }

        public void SetCbusValue(CBusValues values)
        {
            throw new NotImplementedException(exceptionString);
        }
    }

    /// <summary>
    /// Adds IHandshakes: DTR and RTS read as false and throw when set, and ModemPinChanged gives a
    /// new stream per read, seeded with a default ModemStatus.
    /// </summary>
    public class NullSerialPortWithHandshakes : NullSerialPort, IHandshakes
    {
        public bool DtrEnable { get => false; set => throw new NotImplementedException(exceptionString); }
        public IObservable<ModemStatus> ModemPinChanged => new BehaviorSubject<ModemStatus>(new());

        public bool RtsEnable { get => false; set => throw new NotImplementedException(exceptionString); }

        public ModemStatus GetModemStatus()
        {
            throw new NotImplementedException(exceptionString);
        }
    }

    /// <summary>
    /// C# allows one base class, so this derives from the CBus placeholder and repeats the
    /// handshake members unchanged.
    /// </summary>
    public class NullSerialPortWithHandshakesAndCBus : NullSerialPortWithCBus, IHandshakes, ID2xxDevice
    {
        public bool DtrEnable { 
            get => false; 
            set => throw new NotImplementedException(exceptionString); 
        }
        public IObservable<ModemStatus> ModemPinChanged => new BehaviorSubject<ModemStatus>(new());
        public bool RtsEnable { 
            get => false; 
            set => throw new NotImplementedException(exceptionString); 
        }

        public ModemStatus GetModemStatus()
        {
            throw new NotImplementedException(exceptionString);
        }
    }
}
