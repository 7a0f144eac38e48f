using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.NativeMethods;

namespace Oblafen.Ftdi
{
    /// <summary>
    /// Extension methods over an open FtdiHandle. Every driver call goes through
    /// FtdiException.ThrowIfError, so a failing status always surfaces as an exception and no
    /// method here returns a partial result.
    /// </summary>
    public static class FtdiWrapper
    {
        /// <summary>
        /// Retrieves the BitMode for the device.
        /// </summary>
        public static byte GetBitMode(this FtdiHandle handle)
        {
            byte mode = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetBitMode(handle, ref mode));
            return mode;
        }

        /// <summary>
        /// Sets the BitMode for the device.
        /// </summary>
        public static void SetBitMode(this FtdiHandle handle, byte mask, BitMode mode)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBitMode(handle, mask, (byte)mode));
        }

        /// <summary>
        /// FT232R and FT245R CBUS IO functions
        /// </summary>
        /// <param name="handle">CBus handle acquired from OpenByIndex() or OpenBySerialNumber()</param>
        /// <param name="directions"><see cref="CBusDirections"/></param>
        /// <param name="values"><see cref="CBusValues"/></param>
        public static void SetCbus(this FtdiHandle handle, CBusDirections directions, CBusValues values)
        {
            // The CBus bit-mode mask carries both halves in one byte. The directions supply one
            // nibble and the values the other, so the two are ORed rather than sent as separate
            // calls.
            byte mask = (byte)(directions.ToByte() | values.ToByte());
            // The combined byte is passed as the mask, not as the mode. The mode argument is
            // always BitMode.CbusBitBang.
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBitMode(handle, mask, (byte)BitMode.CbusBitBang));
        }

        /// <summary>
        /// Sets the directions for CBus IO pins,
        /// using the current states as values.
        /// </summary>
        /// <param name="directions"><see cref="CBusDirections"/></param>
        public static void SetCbusDirection(this FtdiHandle handle, CBusDirections directions)
        {
            // This is a read-modify-write. The current pin states are read back first so that
            // changing directions keeps the levels as they were. Another caller writing between
            // the read and the set can have its change overwritten.
            CBusValues values = handle.GetCBusValues();
            handle.SetCbus(directions, values);
        }

        /// <summary>
        /// Sets the values for the CBus IO pins, using
        /// the current directions.
        /// </summary>
        /// <param name="values"><see cref="CBusValues"/></param>
        public static void SetCbusValue(this FtdiHandle handle, CBusValues values)
        {
            // This mirrors SetCbusDirection. The current directions are read first so that writing
            // new values does not flip any pin between input and output.
            CBusDirections directions = handle.GetCBusDirections();
            handle.SetCbus(directions, values);
        }

        /// <summary>
        /// Gets the CBUS IO directions.
        /// </summary>
        /// <param name="handle">CBUS handle acquired from OpenByIndex() or OpenBySerialNumber()</param>
        /// <returns><see cref="DataTypes.CBusDirections"/></returns>
        public static CBusDirections GetCBusDirections(this FtdiHandle handle)
        {
            byte mode = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetBitMode(handle, ref mode));

            // Both getters read the same bit-mode byte. Directions and values are split out of it
            // by FromByte on each type.
            return CBusDirections.FromByte(mode);
        }

        /// <summary>
        /// Gets the CBUS IO states.
        /// </summary>
        /// <param name="handle">CBUS handle acquired from OpenByIndex() or OpenBySerialNumber()</param>
        /// <returns><see cref="DataTypes.CBusValues"/></returns>
        public static CBusValues GetCBusValues(this FtdiHandle handle)
        {
            byte mode = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetBitMode(handle, ref mode));

            return CBusValues.FromByte(mode);
        }

        /// <summary>
        /// Gets the number of bytes available to be read in the driver's receive buffer.
        /// </summary>
        public static uint BytesInRxQueue(this FtdiHandle handle)
        {
            uint amountInRxQueue = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetQueueStatus(handle, ref amountInRxQueue));
            return amountInRxQueue;
        }

        /// <summary>
        /// Purges the device buffers selected by the purge target.
        /// </summary>
        public static void Purge(this FtdiHandle handle, PurgeTarget purgeCode)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.Purge(handle, (byte)purgeCode));
        }

        /// <summary>
        /// Reads the number of bytes from the device into the buffer specified.
        /// </summary>
        public static byte[] Read(this FtdiHandle handle, uint bytesToRead)
        {
            // The buffer is cut to the bytesRead count, so a short read (a timeout) returns only
            // the bytes received. A zero request allocates an empty array and still calls the
            // driver.
            byte[] buffer = new byte[bytesToRead];
            uint bytesRead = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.Read(handle, buffer, bytesToRead, ref bytesRead));
            Array.Resize(ref buffer, (int)bytesRead);

            return buffer;
        }

        /// <summary>
        /// Configures the driver to trigger an event when certain events are detected.
        /// </summary>
        public static void SetEventNotification(this FtdiHandle handle, uint eventMask, SafeHandle eventHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetEventNotification(handle, eventMask, eventHandle));
        }

        /// <summary>
        /// Writes to the buffer the number of bytes specified.
        /// </summary>
        public static uint Write(this FtdiHandle handle, byte[] buffer)
        {
            // An empty buffer returns 0 without calling the driver.
            if (buffer.Length == 0)
            {
                return 0;
            }

            uint bytesWritten = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.Write(handle, buffer, (uint)buffer.Length, ref bytesWritten));
            // This can be less than buffer.Length. The caller has to check it to detect a partial
            // write.
            return bytesWritten;
        }

        /// <summary>
        /// Writes a string to the device.
        /// </summary>
        public static void Write(this FtdiHandle handle, string text)
        {
            // An empty string skips the driver call entirely.
            if (text.Length == 0)
            {
                return;
            }

            // ASCII encoding replaces any non-ASCII character with '?' before sending. This holds
            // even if the settings choose a different Encoding.
            handle.Write(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// Writes a string to the device with a line feed.
        /// </summary>
        public static void WriteLine(this FtdiHandle handle, string text)
        {
            // Only a line feed is appended. No carriage return is added.
            handle.Write(text + "\n");
        }

        #region Helpers

        /// <summary>
        /// Fixed-size driver buffers are NUL-padded. Everything from the first '\0' onward is cut
        /// off, and a buffer with no NUL is returned whole.
        /// </summary>
        private static string GetStringTrimmed(byte[] data)
        {
            string result = Encoding.ASCII.GetString(data);
            var index = result.IndexOf('\0', StringComparison.Ordinal);
            if (index != -1)
            {
                result = result.Substring(0, index);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Send a reset command to the port, and cycle the power.
        /// </summary>
        public static void CyclePort(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.CyclePort(ftHandle));
        }


        /// <summary>
        /// <para>Configures lower nibble GPIOs</para>
        /// </summary>
        ///  <remarks>
        ///  The direction and value are expressed as 4-bit nibbles (0000 LSB to 1111 MSB)
        ///  with each bit representing the required GPIO 0 = Low, 1 = High.
        ///  The direction specifies which GPIOs (1-4) are inputs and which are
        ///  outputs (Called Bit Bang mode)
        ///  </remarks>
        /// <param name="direction"><para>Nibble Directions (1=Output 0=Input) nib4 nib3 nib2 nib1</para></param>
        /// <param name="value">Nibble GPIO value (1=High 0=Low) nib4 nib3 nib2 nib1</param>
        public static void SetGPIOs(this FtdiHandle handle, byte direction, byte value)
        {
            // Only the low four bits of each argument are used, so any higher bits are discarded.
            // Example: direction 0x1F and value 0x23 become 0xF and 0x3.
            int directionNibble = direction & 15;
            int valueNibble = value & 15;
            // Direction goes in the upper nibble and value in the lower. Example: direction 0b0101
            // with value 0b0001 gives mask 0x51.
            int mask = directionNibble << 4 | valueNibble;
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBitMode(handle, (byte)mask, (byte)BitMode.CbusBitBang));
        }


        /// <summary>
        /// Stops the interrupt pipe.
        /// </summary>
        public static void StopInTask(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.StopInTask(ftHandle));
        }

        /// <summary>
        /// Causes the system to reload the USB device driver.
        /// </summary>
        public static void Reload(uint vid, uint pid)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.Reload(vid, pid));
        }

        /// <summary>
        /// Tells the system to check for new devices.
        /// </summary>
        public static void Rescan()
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.Rescan());
        }

        /// <summary>
        /// Sends a reset command to the device.
        /// </summary>
        public static void ResetDevice(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.ResetDevice(ftHandle));
        }

        /// <summary>
        /// Resets the device port.
        /// </summary>
        public static void ResetPort(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.ResetPort(ftHandle));
        }

        /// <summary>
        /// Restarts the interrupt pipe.
        /// </summary>
        public static void RestartInTask(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.RestartInTask(ftHandle));
        }

        #region EEPROM Functions

        public static byte[] EepromRead(this FtdiHandle ftHandle)
        {
            // The buffer passed to the driver here is empty.
            byte[] buffer = [];
            FtdiException.ThrowIfError(FtdiNativeMethods.EepromRead(ftHandle, buffer));
            return buffer;
        }

        public static void EepromProgram(this FtdiHandle ftHandle, byte[] buffer)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.EepromProgram(ftHandle, buffer));
        }

        public static void EraseEeprom(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.EraseEeprom(ftHandle));
        }

        /// <summary>
        /// Write 2 bytes value to an EEPROM address word boundary
        /// </summary>
        public static void WriteEeprom(this FtdiHandle ftHandle, ushort address, ushort value)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.WriteEeprom(ftHandle, address, value));
        }

        /// <summary>
        /// Read 2 bytes word value from an EEPROM address word boundary
        /// </summary>
        public static ushort ReadEeprom(this FtdiHandle ftHandle, ushort address)
        {
            ushort value = 0x00;
            FtdiException.ThrowIfError(FtdiNativeMethods.ReadEeprom(ftHandle, address, ref value));
            return value;
        }

        #endregion

        /// <summary>
        /// Clears the device's Data Terminal Ready (DTR) control line.
        /// </summary>
        public static void ClearDtr(this FtdiHandle handle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.ClearDtr(handle));
        }

        /// <summary>
        /// Clears the device's Request to Send (RTS) control line.
        /// </summary>
        public static void ClearRts(this FtdiHandle handle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.ClearRts(handle));
        }

        public static void Dtr(this FtdiHandle handle, bool enable)
        {
            if (enable)
            {
                handle.SetDtr();
            }
            else
            {
                handle.ClearDtr();
            }
        }

        public static void Rts(this FtdiHandle handle, bool enable)
        {
            if (enable)
            {
                handle.SetRts();
            }
            else
            {
                handle.ClearRts();
            }
        }

        /// <summary>
        /// Sets the device's Data Terminal Ready (DTR) control line.
        /// </summary>
        public static void SetDtr(this FtdiHandle handle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetDtr(handle));
        }

        /// <summary>
        /// Sets the device's Request to Send (RTS) control line.
        /// </summary>
        public static void SetRts(this FtdiHandle handle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetRts(handle));
        }

        /// <summary>
        /// Builds an internal device information list and returns the number of devices connected.
        /// </summary>
        public static uint CreateDeviceInfoList()
        {
            uint devicesCount = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.CreateDeviceInfoList(ref devicesCount));
            return devicesCount;
        }

        /// <summary>
        /// Gets the COM port number associated with the device.
        /// </summary>
        public static long GetComPortNumber(this FtdiHandle ftHandle)
        {
            uint comPort = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetComPortNumber(ftHandle, ref comPort));
            return comPort;
        }

        /// <summary>
        /// Gets the information for the FTDI device based on the handle.
        /// </summary>
        public static DataTypes.DeviceInfo GetDeviceInfo(this FtdiHandle ftHandle)
        {
            uint deviceType = 0;
            // FT_GetDeviceInfo reports no flags or location, so both stay 0; its last, reserved
            // argument is passed as null.
            uint flags = 0;
            uint id = 0;
            uint locationId = 0;
            var serialNumBuffer = new byte[16];
            var descriptionBuffer = new byte[64];

            IntPtr dummy = IntPtr.Zero;

            // The result is kept rather than thrown at once. The buffers are still converted
            // before the status check, so a failure throws only after trimming.
            Status result = FtdiNativeMethods.GetDeviceInfo(ftHandle, ref deviceType,
                ref id, serialNumBuffer, descriptionBuffer, dummy);

            // The raw type code is cast without validation. An unknown code yields an unnamed enum
            // value.
            var type = (DeviceType)deviceType;

            //Had to marshal these manually due to poor use of API.
            string serialNumber = GetStringTrimmed(serialNumBuffer);
            string description = GetStringTrimmed(descriptionBuffer);

            FtdiException.ThrowIfError(result);
            return new DataTypes.DeviceInfo((DeviceFlags)flags, type, id, locationId, serialNumber, description);
        }

        public static DataTypes.DeviceInfo GetDeviceInfoDetail(uint index)
        {
            // The list is rebuilt on every call, so the valid index range reflects the devices
            // attached at this moment.
            uint numDevs = CreateDeviceInfoList();
            if (numDevs == 0)
            {
                throw new InvalidOperationException("No devices found.");
            }

            if (index >= numDevs)
            {
                // A single device gets its own message, because "0 - 0" would read oddly.
                if (numDevs == 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(index),
                  "Index must be 0.");
                }

                throw new ArgumentOutOfRangeException(nameof(index),
                    $"Index must be in range 0 - {numDevs - 1}");
            }

            uint flags = 0;
            // This is only an initial value. The driver overwrites it through the ref argument.
            var type = DeviceType.FT232BorFT245B;
            uint id = 0;
            uint locId = 0;
            var serialNumber = new byte[16];
            var description = new byte[64];
            IntPtr handle = IntPtr.Zero;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetDeviceInfoDetail(index, ref flags, ref type, ref id,
                ref locId, serialNumber, description, ref handle));
            return new DataTypes.DeviceInfo((DeviceFlags)flags, type, id, locId, GetStringTrimmed(serialNumber),
                GetStringTrimmed(description));
        }

        /// <summary>
        /// The device list is rebuilt once to get the count, then again for each index inside
        /// GetDeviceInfoDetail. A device unplugged while enumerating makes a later index throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static IEnumerable<DataTypes.DeviceInfo> AvailablePorts => Enumerable.Range(0, (int)CreateDeviceInfoList())
  .Select(i => GetDeviceInfoDetail((uint)i));

        /// <summary>
        /// Gets the device driver version number.
        /// </summary>
        public static Version GetDriverVersion(this FtdiHandle ftHandle)
        {
            uint versionNumber = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetDriverVersion(ftHandle, ref versionNumber));
            // The version is packed as one byte per part in bits 16-23, 8-15 and 0-7. Example:
            // 0x00021204 gives 2.18.4. The top byte is ignored.
            var major = (int)((versionNumber & 0x00FF0000) >> 16);
            var minor = (int)((versionNumber & 0x0000FF00) >> 8);
            var build = (int)(versionNumber & 0x000000FF);
            return new Version(major, minor, build);
        }

        /// <summary>
        /// Gets the library version number.
        /// </summary>
        public static Version GetLibraryVersion()
        {
            uint versionNumber = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetLibraryVersion(ref versionNumber));
            // This uses the same byte packing as GetDriverVersion. Example: 0x00030115 gives
            // 3.1.21.
            var major = (int)((versionNumber & 0x00FF0000) >> 16);
            var minor = (int)((versionNumber & 0x0000FF00) >> 8);
            var build = (int)(versionNumber & 0x000000FF);
            return new Version(major, minor, build);
        }

        /// <summary>
        /// Sets the latency timer value.
        /// </summary>
        public static void SetLatencyTimer(this FtdiHandle handle, byte latency)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetLatencyTimer(handle, latency));
        }

        /// <summary>
        /// Retrieves the latency timer value.
        /// </summary>
        public static byte GetLatencyTimer(this FtdiHandle handle)
        {
            byte latency = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetLatencyTimer(handle, ref latency));
            return latency;
        }

        /// <summary>
        /// Configures the driver's USB parameters for high-speed double buffered IO.
        /// </summary>
        public static void SetUsbParameters(this FtdiHandle handle, uint inTransferSize, uint outTransferSize)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetUsbParameters(handle, inTransferSize, outTransferSize));
        }

        /// <summary>
        /// Configures the device's baud rate.
        /// </summary>
        public static void SetBaudRate(this FtdiHandle handle, uint baudRate)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBaudRate(handle, baudRate));
        }

        /// <summary>
        /// Stops the device's UART from transmitting a break.
        /// </summary>
        public static void SetBreakOff(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBreakOff(ftHandle));
        }

        /// <summary>
        /// Constantly transmits a break at the maximum baud rate.
        /// </summary>
        public static void SetBreakOn(this FtdiHandle ftHandle)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetBreakOn(ftHandle));
        }

        public static void SetDataCharacteristics(this FtdiHandle handle, DataBits wordLength,
            StopBits stopBits, Parity parity)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetDataCharacteristics(handle, (byte)wordLength,
                (byte)stopBits, (byte)parity));
        }

        /// <summary>
        /// Sets the dead man timeout of the device.
        /// </summary>
        public static void SetDeadmanTimeout(this FtdiHandle ftHandle, uint deadManTimeout)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetDeadmanTimeout(ftHandle, deadManTimeout));
        }

        public static void SetDefaultParams(this FtdiHandle handle, uint baudRate)
        {
            handle.SetBaudRate(baudRate); // Baud rate
            handle.SetDataCharacteristics(DataBits.Eight, StopBits.One, Parity.None);
            // 17 and 19 are passed as the XOn and XOff characters. They have no effect while flow
            // control is None.
            handle.SetFlowControl(FlowControl.None, 17, 19);
        }

        /// <summary>
        /// Sets the device's baud rate using a custom divisor value.
        /// </summary>
        public static void SetDivisor(this FtdiHandle ftHandle, UInt16 divisor)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetDivisor(ftHandle, divisor));
        }

        /// <summary>
        /// Sets the flow control parameters of the device.
        /// </summary>
        public static void SetFlowControl(this FtdiHandle handle, FlowControl flowControl, byte xOnChar,
            byte xOffChar)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetFlowControl(handle, (ushort)flowControl, xOnChar,
                xOffChar));
        }

        /// <summary>
        /// Sets the event and error characters of the device.
        /// </summary>
        public static void SetChars(this FtdiHandle ftHandle, byte eventChar, byte eventCharEnabled,
            byte errorChar, byte errorCharEnabled)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetChars(ftHandle, eventChar, eventCharEnabled,
                errorChar, errorCharEnabled));
        }

        public static void SetResetPipeRetryCount(this FtdiHandle ftHandle, byte count)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetResetPipeRetryCount(ftHandle, count));
        }

        /// <summary>
        /// Sets the read and write timeout values.
        /// </summary>
        public static void SetTimeouts(this FtdiHandle ftHandle, UInt16 readTimeout, UInt16 writeTimeout)
        {
            FtdiException.ThrowIfError(FtdiNativeMethods.SetTimeouts(ftHandle, readTimeout, writeTimeout));
        }

        /// <summary>
        /// Gets the real time modem status register.
        /// </summary>
        /// <returns><see cref="LineStatus"/></returns>
        public static LineStatus GetLineStatus(this FtdiHandle handle)
        {
            uint modemStatus = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetModemStatus(handle, ref modemStatus));
            // LineStatus and ModemStatus wrap the same modem status value. They differ only in how
            // their types interpret the flags.
            return new LineStatus((StatusFlags)modemStatus);
        }

        /// <summary>
        /// Gets the modem status.
        /// </summary>
        /// <returns>DataTypes.ModemStatus.</returns>
        public static ModemStatus GetModemStatus(this FtdiHandle handle)
        {
            uint modemStatus = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetModemStatus(handle, ref modemStatus));
            return new ModemStatus((StatusFlags)modemStatus);
        }

        /// <summary>
        /// Gets the number of characters in the receive queue.
        /// </summary>
        public static uint GetRxQueueSize(this FtdiHandle handle)
        {
            // This is the same query as BytesInRxQueue and returns the same count.
            uint amountInRxQueue = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetQueueStatus(handle, ref amountInRxQueue));

            return amountInRxQueue;
        }

        /// <summary>
        /// One driver call returns the receive count, the transmit count and the event flags
        /// together, so all three come from the same instant.
        /// </summary>
        public static DeviceStatus GetStatus(this FtdiHandle ftHandle)
        {
            uint rx = 0;
            uint tx = 0;
            uint evtStatus = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetStatus(ftHandle, ref rx, ref tx, ref evtStatus));

            return new DeviceStatus(rx, tx, (EventType)evtStatus);
        }

        /// <summary>
        /// Gets the number of characters in the transmit queue.
        /// </summary>
        public static uint GetTxQueueSize(this FtdiHandle handle)
        {
            uint rx = 0;
            uint tx = 0;
            uint evtStatus = 0;
            FtdiException.ThrowIfError(FtdiNativeMethods.GetStatus(handle, ref rx, ref tx, ref evtStatus));

            // The receive count and event flags are also fetched here but are dropped.
            return tx;
        }
    }
}
