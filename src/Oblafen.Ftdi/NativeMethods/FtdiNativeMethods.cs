/*
 * Routes FTDI driver calls to one of two binding classes by process bitness. Each method checks
 * Environment.Is64BitProcess on every call, forwards to FtdiNativeMethodsX86 in a 32-bit process
 * and to FtdiNativeMethodsX64 otherwise, and returns that call's Status unchanged. No method
 * checks the Status, throws, or keeps state, so callers must inspect the result themselves.
 * Arguments, ref parameters and byte arrays are handed through as given, so values the callee
 * writes land in the caller's variables and buffers. Open, OpenEx and OpenExLoc hand the device
 * handle back as a raw IntPtr, and Close takes an IntPtr, while most device calls take an
 * FtdiHandle.
 */
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.NativeMethods;

public static class FtdiNativeMethods
{
	#region Methods

	#region FT Methods

	public static Status ClearDtr(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ClearDtr(handle);
		}
		return FtdiNativeMethodsX64.ClearDtr(handle);
	}

	public static Status ClearRts(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ClearRts(handle);
		}
		return FtdiNativeMethodsX64.ClearRts(handle);
	}

	/// <summary>
	/// Unlike the device calls around it, Close takes a raw IntPtr, the same type Open, OpenEx and
	/// OpenExLoc write through their ref argument.
	/// </summary>
	public static Status Close(IntPtr handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Close(handle);
		}
		return FtdiNativeMethodsX64.Close(handle);
	}

	/// <summary>
	/// The device count is written back through the ref argument; the caller's variable holds the
	/// result only after this returns.
	/// </summary>
	public static Status CreateDeviceInfoList(ref uint numberOfDevices)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.CreateDeviceInfoList(ref numberOfDevices);
		}
		return FtdiNativeMethodsX64.CreateDeviceInfoList(ref numberOfDevices);
	}

	public static Status CyclePort(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.CyclePort(handle);
		}
		return FtdiNativeMethodsX64.CyclePort(handle);
	}


	/// <summary>
	/// The current mode comes back as one byte through the ref argument, the same width as the mode
	/// byte SetBitMode takes.
	/// </summary>
	public static Status GetBitMode(FtdiHandle handle, ref byte mode)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetBitMode(handle, ref mode);
		}
		return FtdiNativeMethodsX64.GetBitMode(handle, ref mode);
	}

	public static Status GetComPortNumber(FtdiHandle handle, ref uint comPortNumber)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetComPortNumber(handle, ref comPortNumber);
		}
		return FtdiNativeMethodsX64.GetComPortNumber(handle, ref comPortNumber);
	}

	/// <summary>
	/// The serialNumber and description arrays are allocated by the caller and filled by the
	/// callee, so they must be large enough before the call. Type and id come back as plain uints,
	/// and dummy is passed on untouched.
	/// </summary>
	public static Status GetDeviceInfo(FtdiHandle handle, ref uint type, ref uint id, byte[] serialNumber, byte[] description, IntPtr dummy)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetDeviceInfo(handle, ref type, ref id, serialNumber, description, dummy);
		}
		return FtdiNativeMethodsX64.GetDeviceInfo(handle, ref type, ref id, serialNumber, description, dummy);
	}

	/// <summary>
	/// The outputs line up with DeviceInfo's constructor: chipType is written straight into a
	/// DeviceType, while flags arrives as a uint that needs a cast to DeviceFlags and the two byte
	/// arrays must be turned into strings. The handle comes back as a raw IntPtr.
	/// </summary>
	public static Status GetDeviceInfoDetail(uint index, ref uint flags, ref DeviceType chipType, ref uint id, ref uint locationId, byte[] serialNumber, byte[] description, ref IntPtr handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetDeviceInfoDetail(index, ref flags, ref chipType, ref id, ref locationId, serialNumber, description, ref handle);
		}
		return FtdiNativeMethodsX64.GetDeviceInfoDetail(index, ref flags, ref chipType, ref id, ref locationId, serialNumber, description, ref handle);
	}

	public static Status GetDriverVersion(FtdiHandle handle, ref uint version)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetDriverVersion(handle, ref version);
		}
		return FtdiNativeMethodsX64.GetDriverVersion(handle, ref version);
	}

	public static Status GetLatencyTimer(FtdiHandle handle, ref byte latency)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetLatencyTimer(handle, ref latency);
		}
		return FtdiNativeMethodsX64.GetLatencyTimer(handle, ref latency);
	}

	public static Status GetLibraryVersion(ref uint version)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetLibraryVersion(ref version);
		}
		return FtdiNativeMethodsX64.GetLibraryVersion(ref version);
	}

	public static Status GetModemStatus(FtdiHandle handle, ref uint modemStatus)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetModemStatus(handle, ref modemStatus);
		}
		return FtdiNativeMethodsX64.GetModemStatus(handle, ref modemStatus);
	}

	/// <summary>
	/// Returns only the receive count; GetStatus gives the receive count together with the transmit
	/// count and event status.
	/// </summary>
	public static Status GetQueueStatus(FtdiHandle handle, ref uint amountInRxQueue)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetQueueStatus(handle, ref amountInRxQueue);
		}
		return FtdiNativeMethodsX64.GetQueueStatus(handle, ref amountInRxQueue);
	}

	/// <summary>
	/// The three outputs match the DeviceStatus constructor, with eventStatus arriving as a uint
	/// that needs a cast to EventType.
	/// </summary>
	public static Status GetStatus(FtdiHandle handle, ref uint amountInRxQueue, ref uint amountInTxQueue, ref uint eventStatus)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.GetStatus(handle, ref amountInRxQueue, ref amountInTxQueue, ref eventStatus);
		}
		return FtdiNativeMethodsX64.GetStatus(handle, ref amountInRxQueue, ref amountInTxQueue, ref eventStatus);
	}

	/// <summary>
	/// The flags value is passed as a raw uint, and the deviceName buffer is filled by the callee,
	/// so its size is the caller's responsibility.
	/// </summary>
	public static Status ListDevices(uint index, byte[] deviceName, uint flags)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ListDevices(index, deviceName, flags);
		}
		return FtdiNativeMethodsX64.ListDevices(index, deviceName, flags);
	}

	/// <summary>
	/// The handle variable is written through ref; the caller checks the returned Status before
	/// using or wrapping it.
	/// </summary>
	public static Status Open(uint index, ref IntPtr handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Open(index, ref handle);
		}
		return FtdiNativeMethodsX64.Open(index, ref handle);
	}

	/// <summary>
	/// The only wrapper that changes an argument's type: the OpenCode value is cast to uint, so its
	/// numeric value reaches the binding unchanged.
	/// </summary>
	public static Status OpenEx(string device, OpenCode flags, ref IntPtr handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.OpenEx(device, (uint)flags, ref handle);
		}
		return FtdiNativeMethodsX64.OpenEx(device, (uint)flags, ref handle);
	}

	/// <summary>
	/// Here the open flags are a raw uint, not an OpenCode, so the caller supplies the numeric
	/// value directly.
	/// </summary>
	public static Status OpenExLoc(uint deviceLocation, uint flags, ref IntPtr handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.OpenExLoc(deviceLocation, flags, ref handle);
		}
		return FtdiNativeMethodsX64.OpenExLoc(deviceLocation, flags, ref handle);
	}

	/// <summary>
	/// The mask is a raw uint; no enum limits which bits the caller sets.
	/// </summary>
	public static Status Purge(FtdiHandle handle, uint mask)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Purge(handle, mask);
		}
		return FtdiNativeMethodsX64.Purge(handle, mask);
	}

	/// <summary>
	/// The wrapper does no length check, so the caller keeps bytesToRead within buffer.Length.
	/// bytesReturned may end up smaller than bytesToRead, and only that many leading bytes of the
	/// buffer are new data.
	/// </summary>
	public static Status Read(FtdiHandle handle, byte[] buffer, uint bytesToRead, ref uint bytesReturned)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Read(handle, buffer, bytesToRead, ref bytesReturned);
		}
		return FtdiNativeMethodsX64.Read(handle, buffer, bytesToRead, ref bytesReturned);
	}

	/// <summary>
	/// Takes a vendor id and a product id instead of a handle, so it needs no open device.
	/// </summary>
	public static Status Reload(uint vid, uint pid)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Reload(vid, pid);
		}
		return FtdiNativeMethodsX64.Reload(vid, pid);
	}

	public static Status Rescan()
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Rescan();
		}
		return FtdiNativeMethodsX64.Rescan();
	}

	public static Status ResetDevice(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ResetDevice(handle);
		}
		return FtdiNativeMethodsX64.ResetDevice(handle);
	}

	public static Status ResetPort(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ResetPort(handle);
		}
		return FtdiNativeMethodsX64.ResetPort(handle);
	}

	public static Status RestartInTask(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.RestartInTask(handle);
		}
		return FtdiNativeMethodsX64.RestartInTask(handle);
	}


	/// <summary>
	/// The baud rate is passed as a raw uint with no range check in this layer.
	/// </summary>
	public static Status SetBaudRate(FtdiHandle handle, uint baudRate)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetBaudRate(handle, baudRate);
		}
		return FtdiNativeMethodsX64.SetBaudRate(handle, baudRate);
	}

	/// <summary>
	/// The mask byte can be built by ORing CBusDirections.ToByte() with CBusValues.ToByte(); for
	/// example AllOutputs gives 0xF0, and values 0x03 make 0xF3, which sets all four pins as
	/// outputs with pins 0 and 1 at value 1.
	/// </summary>
	public static Status SetBitMode(FtdiHandle handle, byte mask, byte mode)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetBitMode(handle, mask, mode);
		}
		return FtdiNativeMethodsX64.SetBitMode(handle, mask, mode);
	}

	public static Status SetBreakOff(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetBreakOff(handle);
		}
		return FtdiNativeMethodsX64.SetBreakOff(handle);
	}

	public static Status SetBreakOn(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetBreakOn(handle);
		}
		return FtdiNativeMethodsX64.SetBreakOn(handle);
	}

	/// <summary>
	/// Takes three raw bytes, so values from ToDataBits, ToStopBits and ToParity must be cast to
	/// byte before they are passed.
	/// </summary>
	public static Status SetDataCharacteristics(FtdiHandle handle, byte wordLength, byte stopBits, byte parity)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetDataCharacteristics(handle, wordLength, stopBits, parity);
		}
		return FtdiNativeMethodsX64.SetDataCharacteristics(handle, wordLength, stopBits, parity);
	}

	public static Status SetDeadmanTimeout(FtdiHandle handle, uint timeout)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetDeadmanTimeout(handle, timeout);
		}
		return FtdiNativeMethodsX64.SetDeadmanTimeout(handle, timeout);
	}

	/// <summary>
	/// The divisor is a ushort, so it cannot exceed 65535.
	/// </summary>
	public static Status SetDivisor(FtdiHandle handle, ushort divisor)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetDivisor(handle, divisor);
		}
		return FtdiNativeMethodsX64.SetDivisor(handle, divisor);
	}

	public static Status SetDtr(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetDtr(handle);
		}
		return FtdiNativeMethodsX64.SetDtr(handle);
	}

	/// <summary>
	/// The event handle is a SafeHandle passed through as is; the caller keeps it alive and
	/// disposes of it.
	/// </summary>
	public static Status SetEventNotification(FtdiHandle handle, uint eventMask, System.Runtime.InteropServices.SafeHandle hEvent)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetEventNotification(handle, eventMask, hEvent);
		}
		return FtdiNativeMethodsX64.SetEventNotification(handle, eventMask, hEvent);
	}
	/// <summary>
	/// Flow control is a raw ushort, so a FlowControl value needs a cast; the xOn and xOff
	/// characters are passed along with it.
	/// </summary>
	public static Status SetFlowControl(FtdiHandle handle, ushort flowControl, byte xOnChar, byte xOffChar)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetFlowControl(handle, flowControl, xOnChar, xOffChar);
		}
		return FtdiNativeMethodsX64.SetFlowControl(handle, flowControl, xOnChar, xOffChar);
	}


	/// <summary>
	/// Each character comes with its own enable byte, so a character is set and switched on or off
	/// in the same call.
	/// </summary>
	public static Status SetChars(FtdiHandle handle, byte eventChar, byte eventCharEnable, byte errorChar, byte errorCharEnable)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetChars(handle, eventChar, eventCharEnable, errorChar, errorCharEnable);
		}
		return FtdiNativeMethodsX64.SetChars(handle, eventChar, eventCharEnable, errorChar, errorCharEnable);
	}

	public static Status SetLatencyTimer(FtdiHandle handle, byte latency)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetLatencyTimer(handle, latency);
		}
		return FtdiNativeMethodsX64.SetLatencyTimer(handle, latency);
	}

	public static Status SetResetPipeRetryCount(FtdiHandle handle, uint count)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetResetPipeRetryCount(handle, count);
		}
		return FtdiNativeMethodsX64.SetResetPipeRetryCount(handle, count);
	}

	public static Status SetRts(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetRts(handle);
		}
		return FtdiNativeMethodsX64.SetRts(handle);
	}

	/// <summary>
	/// Both timeouts are set in one call, so changing one means passing the current value of the
	/// other.
	/// </summary>
	public static Status SetTimeouts(FtdiHandle handle, uint readTimeout, uint writeTimeout)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetTimeouts(handle, readTimeout, writeTimeout);
		}
		return FtdiNativeMethodsX64.SetTimeouts(handle, readTimeout, writeTimeout);
	}


	/// <summary>
	/// The in and out transfer sizes are passed together as raw uints.
	/// </summary>
	public static Status SetUsbParameters(FtdiHandle handle, uint inTransferSize, uint outTransferSize)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.SetUsbParameters(handle, inTransferSize, outTransferSize);
		}
		return FtdiNativeMethodsX64.SetUsbParameters(handle, inTransferSize, outTransferSize);
	}

	public static Status StopInTask(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.StopInTask(handle);
		}
		return FtdiNativeMethodsX64.StopInTask(handle);
	}


	/// <summary>
	/// The wrapper does no length check, so the caller keeps bytesToWrite within buffer.Length.
	/// bytesWritten may end up smaller than bytesToWrite, and the caller must send the remaining
	/// bytes.
	/// </summary>
	public static Status Write(FtdiHandle handle, byte[] buffer, uint bytesToWrite, ref uint bytesWritten)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.Write(handle, buffer, bytesToWrite, ref bytesWritten);
		}
		return FtdiNativeMethodsX64.Write(handle, buffer, bytesToWrite, ref bytesWritten);
	}

	#endregion FT Methods

	#region EE Methods

	/// <summary>
	/// Writes one 16-bit word at a word offset, so offset 3 addresses bytes 6 and 7 of the EEPROM.
	/// </summary>
	public static Status WriteEeprom(FtdiHandle handle, ushort wordOffset, ushort value)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.WriteEeprom(handle, wordOffset, value);
		}
		return FtdiNativeMethodsX64.WriteEeprom(handle, wordOffset, value);
	}

	/// <summary>
	/// Reads one 16-bit word at a word offset into the ref value, the counterpart of WriteEeprom.
	/// </summary>
	public static Status ReadEeprom(FtdiHandle handle, ushort wordOffset, ref ushort value)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.ReadEeprom(handle, wordOffset, ref value);
		}
		return FtdiNativeMethodsX64.ReadEeprom(handle, wordOffset, ref value);
	}

	/// <summary>
	/// Takes only the handle and erases the whole EEPROM; WriteEeprom and EepromProgram write data
	/// afterwards.
	/// </summary>
	public static Status EraseEeprom(FtdiHandle handle)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.EraseEeprom(handle);
		}
		return FtdiNativeMethodsX64.EraseEeprom(handle);
	}

	/// <summary>
	/// Sends the whole caller-built eepromData array in one call, unlike WriteEeprom, which writes
	/// one word at a time.
	/// </summary>
	public static Status EepromProgram(FtdiHandle handle, byte[] eepromData)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.EepromProgram(handle, eepromData);
		}
		return FtdiNativeMethodsX64.EepromProgram(handle, eepromData);
	}

	/// <summary>
	/// Fills the caller's eepromData array, so it must be allocated at the needed size before the
	/// call.
	/// </summary>
	public static Status EepromRead(FtdiHandle handle, byte[] eepromData)
	{
		if (!Environment.Is64BitProcess)
		{
			return FtdiNativeMethodsX86.EepromRead(handle, eepromData);
		}
		return FtdiNativeMethodsX64.EepromRead(handle, eepromData);
	}

    #endregion EE Methods

    #endregion Methods
}
