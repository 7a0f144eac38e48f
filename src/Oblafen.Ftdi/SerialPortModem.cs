/*
 * Drives an FTDI device as a serial port through FtdiWrapper calls on one handle. The constructor
 * reads the device description, applies baud rate, framing and flow control from the settings, and
 * then starts a background thread. That thread waits on a driver-signalled event and passes each
 * device status to EventHandler. EventHandler pushes received-byte counts to Subscribe observers
 * and line status to LineStatus, and subclasses extend it. Reads and writes run on the caller's
 * thread. Dispose must stop that thread before it releases the handle.
 */
using Oblafen.Ftdi.Abstractions;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;

namespace Oblafen.Ftdi
{
    public class SerialPortModem : ISerialPort
    {
        /// <summary>
        /// Receives the receive-queue byte count on each RxChar event; observers are called on the
        /// listener thread.
        /// </summary>
        private readonly Subject<uint> dataReceivedSubject = new();
        /// <summary>
        /// Auto-reset, so each signal releases one WaitOne. The driver sets it for device events
        /// and Dispose sets it to wake the thread for shutdown.
        /// </summary>
        private readonly EventWaitHandle eventHandle = new(false, EventResetMode.AutoReset);
        /// <summary>
        /// Cancelled only in Dispose; it ends the listener loop and makes a waiting ReadTo return
        /// an empty string.
        /// </summary>
        private readonly CancellationTokenSource eventThreadCancelationToken = new();
        /// <summary>
        /// Seeded with a default value so each new subscriber gets a LineStatus at once.
        /// </summary>
        private readonly BehaviorSubject<LineStatus> lineStatusSubject = new(new());
        protected readonly FtdiHandle deviceHandle;
        private readonly INullModemSettings settings;

        /// <summary>
        /// The line is configured before the listener starts, so no event is handled on an
        /// unconfigured port. Derived constructor bodies run after this one, so an overridden
        /// EventHandler can already be called while they run.
        /// </summary>
        protected SerialPortModem(FtdiHandle handle, INullModemSettings settings)
        {
            this.settings = settings;
            deviceHandle = handle;

            var deviceInfo = FtdiWrapper.GetDeviceInfo(deviceHandle);
            Info = new(this.settings, deviceInfo.Description, deviceInfo.SerialNumber);


            FtdiWrapper.SetBaudRate(deviceHandle, this.settings.BaudRate);
            FtdiWrapper.SetDataCharacteristics(deviceHandle, this.settings.DataBits, this.settings.StopBits, this.settings.Parity);
            FtdiWrapper.SetFlowControl(deviceHandle, this.settings.FlowControl, this.settings.XOn, this.settings.XOff);

            StartEventListener();
        }

        public SerialPortModem(int index, INullModemSettings settings) : this(new FtdiHandle((uint)index), settings)
        {
        }

        public SerialPortModem(string serialNumber, INullModemSettings settings) : this(new FtdiHandle(serialNumber), settings)
        {
        }

        public SerialPortModem(nint handle, INullModemSettings settings) : this(new FtdiHandle(handle), settings)
        {
        }

        public SerialPortModem() : this(new FtdiHandle(), new SerialPortSettings())
        {
        }

        public SerialPortInfo Info { get; init; }

        /// <summary>
        /// False for an invalid handle and false again after Dispose has closed it.
        /// </summary>
        public bool IsOpen => !deviceHandle.IsInvalid && !deviceHandle.IsClosed;

        public IObservable<LineStatus> LineStatus => lineStatusSubject.AsObservable();

        /// <summary>
        /// Static, so devices can be counted before any port is opened.
        /// </summary>
        public static uint GetDeviceCount()
        {
            return FtdiWrapper.CreateDeviceInfoList();
        }

        public void ClearRXBuffer()
        {
            FtdiWrapper.Purge(deviceHandle, PurgeTarget.RxBuffer);
        }

        public void ClearTXBuffer()
        {
            FtdiWrapper.Purge(deviceHandle, PurgeTarget.TxBuffer);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public LineStatus GetLineStatus()
        {
            return FtdiWrapper.GetLineStatus(deviceHandle);
        }

        /// <summary>
        /// Reads only as many bytes as the queue holds at this moment; bytes that arrive later stay
        /// for the next read.
        /// </summary>
        public byte[] ReadAllBytes()
        {
            return ReadBytes(FtdiWrapper.BytesInRxQueue(deviceHandle));
        }

        public string ReadAllString()
        {
            return settings.Encoding.GetString(ReadAllBytes());
        }

        public byte ReadByte()
        {
            return ReadBytes(1)[0];
        }

        public byte[] ReadBytes(uint bytesToRead)
        {
            return FtdiWrapper.Read(deviceHandle, bytesToRead);
        }

        public string ReadLine()
        {
            return ReadTo(settings.NewLine);
        }

        /// <summary>
        /// Polls the receive queue one byte at a time and sleeps 1 ms while it is empty, until the
        /// received text ends with value. Each byte becomes one char directly, without
        /// settings.Encoding. It blocks until the terminator arrives or Dispose cancels, and
        /// cancelling returns an empty string.
        /// </summary>
        public string ReadTo(string value)
        {
            StringBuilder received = new();

            // value must be non-empty: for an empty string this index throws
            // IndexOutOfRangeException.
            char lastValueChar = value[^1];
            while (true)
            {
                if (eventThreadCancelationToken.IsCancellationRequested)
                {
                    return string.Empty;
                }

                if (FtdiWrapper.BytesInRxQueue(deviceHandle) == 0)
                {
                    Thread.Sleep(1);
                    continue;
                }

                var readChar = (char)ReadByte();

                received.Append(readChar);

                if (readChar == lastValueChar)
                {
                    // The full suffix is compared only after a byte matches the terminator's last
                    // char and enough chars have arrived.
                    if (received.Length >= value.Length)
                    {
                        bool found = true;
                        // Starts at the second-to-last char because the last one has already
                        // matched. Example: value "\r\n" and received "ok\r\n": i = 2 compares
                        // '\r' with '\r', so found stays true, and the result is ToString(0, 2) =
                        // "ok".
                        for (int i = 2; i <= value.Length; i++)
                        {
                            if (value[^i] != received[^i])
                            {
                                found = false;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
            }

            // Drops the terminator and returns only the text before it.
            return received.ToString(0, received.Length - value.Length);
        }

        public IDisposable Subscribe(IObserver<uint> observer)
        {
            return dataReceivedSubject.Subscribe(observer);
        }

        public void Write(byte[] data)
        {
            FtdiWrapper.Write(deviceHandle, data);
        }

        public void Write(string text)
        {
            FtdiWrapper.Write(deviceHandle, text);
        }

        public void WriteLine(string text)
        {
            // The line ending comes from settings.NewLine, the same one ReadLine waits for.
            Write(text + settings.NewLine);
        }

        /// <summary>
        /// The order matters. Cancel first so the listener exits once woken, Set wakes it from
        /// WaitOne, and Join waits for it to finish before the wait handle and device handle are
        /// released. The device handle is released even when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    eventThreadCancelationToken.Cancel();
                    eventHandle.Set();
                    eventThread?.Join();
                    eventHandle.Dispose();
                }
                deviceHandle.Dispose();
                disposedValue = true;
            }
        }

        protected virtual void EventHandler(DeviceStatus status)
        {
            // ModemStatus events are requested but ignored here; SerialPortWithHandshakes handles
            // them. One wake-up can carry several event flags, so each is tested on its own.
            if (status.EventStatus.HasFlag(EventType.RxChar))
            {
                dataReceivedSubject.OnNext(FtdiWrapper.BytesInRxQueue(deviceHandle));
            }
            if (status.EventStatus.HasFlag(EventType.LineStatus))
            {
                lineStatusSubject.OnNext(GetLineStatus());
            }
        }

        private bool disposedValue;

        /// <summary>
        /// Stays null until StartEventListener runs, which is why Dispose joins it with a null
        /// check.
        /// </summary>
        private Thread? eventThread;

        private void EventListener()
        {
            while (!eventThreadCancelationToken.IsCancellationRequested)
            {
                // Cancellation is checked again after waking because Dispose wakes the thread by
                // signalling. Without the check the thread would query a handle that is about to
                // close.
                eventHandle.WaitOne();

                if (eventThreadCancelationToken.IsCancellationRequested)
                {
                    return;
                }

                EventHandler(GetStatus());
            }
        }

        private DeviceStatus GetStatus()
        {
            return FtdiWrapper.GetStatus(deviceHandle);
        }

        private void StartEventListener()
        {
            // ModemStatus is registered here even though only SerialPortWithHandshakes acts on it.
            uint eventsToHandle = (uint)(EventType.LineStatus | EventType.ModemStatus | EventType.RxChar);
            FtdiWrapper.SetEventNotification(deviceHandle, eventsToHandle, eventHandle.SafeWaitHandle);
            // A background thread, so the process can still exit if Dispose is never called.
            eventThread = new Thread(EventListener) { IsBackground = true };
            eventThread.Start();
        }
    }
}
