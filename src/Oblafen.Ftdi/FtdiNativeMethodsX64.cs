using System;
using System.Runtime.InteropServices;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi
{
    /// <summary>
    /// This is a private class for use by .NET wrapper.
    /// Methods are declared and not exposed externally.
    /// Refer to FTD2XX.h Header File for full documentation.
    /// </summary>
    public static partial class FtdiNativeMethodsX64
    {
        /// <summary>
        /// The name of the native DLL containing x64 FTDI D2XX drivers
        /// </summary>
        private const String DllName = "ftd2xx64.dll";

        #region FT Methods

        /// <summary>
        /// Close an open device.
        /// No other method can be called on the device after this one.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_Close")]
        internal static partial Status Close(IntPtr handle);

        /// <summary>
        /// Forces reload of Virtual Communications Port (VCP) drivers for
        /// specified VID and PID combination,
        /// if they are not already loaded.
        /// </summary>
        /// <remarks>
        /// The USB Vendor ID for FTDI VCP devices is 403H.
        /// The USB Product ID for FT232(R) VCP devices is 6001H.
        /// </remarks>
        [LibraryImport(DllName, EntryPoint = "FT_Reload")]
        internal static partial Status Reload(UInt32 vid, UInt32 pid);

        /// <summary>
        /// Re-scans the USB bus to look for new connected devices.
        /// </summary>
        /// <remarks>
        /// This is equivalent to the unplugging and re-inserting of USB
        /// hardware devices.
        /// </remarks>
        [LibraryImport(DllName, EntryPoint = "FT_Rescan")]
        internal static partial Status Rescan();

        /// <summary>
        /// This function sets the DTR line to logic low.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ClrDtr")]
        internal static partial Status ClearDtr(FtdiHandle handle);

        /// <summary>
        /// This function sets the RTS line to logic low.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ClrRts")]
        internal static partial Status ClearRts(FtdiHandle handle);

        /// <summary>
        /// Builds a device information list and returns the number
        /// of D2XX devices connected to the system.
        /// </summary>
        /// <remarks>
        /// The list contains information about both unopen and open devices.
        /// If the devices are open, the handle field is valid,otherwise the
        /// handle field is not valid.
        /// </remarks>
        [LibraryImport(DllName, EntryPoint = "FT_CreateDeviceInfoList")]
        internal static partial Status CreateDeviceInfoList(ref UInt32 numberOfDevices);

        /// <summary>
        /// Send a cycle signal over the USB bus for the specified open device.
        /// </summary>
        /// <remarks>
        /// This effectively does a software emulation of unplugging
        /// and re-inserting the device
        /// </remarks>
        [LibraryImport(DllName, EntryPoint = "FT_CyclePort")]
        internal static partial Status CyclePort(FtdiHandle handle);

        /// <summary>
        /// Fill the specified variable with the current mode.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetBitMode")]
        internal static partial Status GetBitMode(FtdiHandle handle, ref Byte mode);

        /// <summary>
        /// This function returns the Windows COM port number associated
        /// with this FTDI device. Note: This function only applies to
        /// the VCP driver, and will return -1 with the D2XX driver.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetComPortNumber")]
        internal static partial Status GetComPortNumber(FtdiHandle handle, ref UInt32 comPortNumber);

        /// <summary>
        /// Return the device information
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetDeviceInfo")]
        internal static partial Status GetDeviceInfo(
            FtdiHandle handle,
            ref UInt32 type,
            ref UInt32 id,
            [Out] Byte[] serialNumber,
            [Out] Byte[] description,
            IntPtr dummy);

        /// <summary>
        /// Return the device information
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetDeviceInfoDetail")]
        internal static partial Status GetDeviceInfoDetail(
            UInt32 index,
            ref UInt32 flags,
            ref DeviceType chipType,
            ref UInt32 id,
            ref UInt32 locationId,
            [Out] Byte[] serialNumber,
            [Out] Byte[] description,
            ref IntPtr handle);

        /// <summary>
        /// This function fills the specified variable with the driver version number.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetDriverVersion")]
        internal static partial Status GetDriverVersion(FtdiHandle handle, ref UInt32 version);

        /// <summary>
        /// Fill the specified variable with the current latency timer value.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetLatencyTimer")]
        internal static partial Status GetLatencyTimer(FtdiHandle handle, ref Byte latency);

        /// <summary>
        /// This function returns the D2XX library version number.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetLibraryVersion")]
        internal static partial Status GetLibraryVersion(ref UInt32 version);

        /// <summary>
        /// Function determines which ones of the modem status lines 
        /// (CTS, DSR, RI, and DCD) are high and which ones are low.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetModemStatus")]
        internal static partial Status GetModemStatus(FtdiHandle handle, ref UInt32 modemStatus);

        /// <summary>
        /// This function fills the specified variable with the number of bytes
        /// currently in the receive queue.
        ///
        /// N.B. The FT_GetQueueStatus() function cannot be used in conjunction
        /// with a call to FT_SetEventNotification() on windows as both use the
        /// internal Event Notification mechanism to achieve their
        /// respective functions.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetQueueStatus")]
        internal static partial Status GetQueueStatus(FtdiHandle handle, ref UInt32 amountInRxQueue);

        /// <summary>
        /// Retrieves the current status of the device. This function will return
        /// the number of characters waiting in the receive queue, the number
        /// of characters waiting in the transmit queue, and the current event status.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_GetStatus")]
        internal static partial Status GetStatus(
            FtdiHandle handle,
            ref UInt32 amountInRxQueue,
            ref UInt32 amountInTxQueue,
            ref UInt32 eventStatus);

        /// <summary>
        /// Returns different results depending on the flags passed.
        ///
        /// OPTION 1 – FT_LIST_NUMBER_ONLY:
        /// The pvArg1 parameter is interpreted as a pointer to a DWORD location
        /// which will be set to the number of devices currently connected.
        ///
        /// OPTION 2 – FT_LIST_BY_INDEX | FT_OPEN_BY_SERIAL_NUMBER or
        /// FT_LIST_BY_INDEX | FT_OPEN_BY_DESCRIPTION:
        /// The pvArg1 parameter is interpreted as a pointer to a zero terminated
        /// serial number or description string, depending on the value of the
        /// Flags parameter, and the pvArg2 parameter is interpreted as index
        /// into the device list. The string returned is for the device at
        /// the corresponding index. If no corresponding device is present this
        /// function will return the NOT_FOUND error code.
        ///
        /// OPTION 3 – FT_LIST_ALL | FT_OPEN_BY_SERIAL_NUMBER or
        /// FT_LIST_ALL | FT_OPEN_BY_DESCRIPTION:
        /// The pvArg1 parameter is interpreted as a pointer to an array of pointers,
        /// and the pvArg2 parameter is interpreted as (DWORD)--(pvArg1)[n],
        /// where n is the number of devices currently connected. Each of the pEntry[i]
        /// elements of the array will point to a zero terminatedser number or
        /// description string depending on the value of the Flags parameter.
        /// The pointer (pvArg1)[n] will be NULL.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ListDevices")]
        internal static partial Status ListDevices(
            UInt32 index,
            [Out] Byte[] deviceName,
            UInt32 flags);

        /// <summary>
        /// Open the specified device and return a handle.
        /// Only one copy of the application can access the device
        /// at any one time.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_Open")]
        internal static partial Status Open(UInt32 index, ref IntPtr handle);

        /// <summary>
        /// Open the specified device by serial number or description and return a handle.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_OpenEx", StringMarshalling = StringMarshalling.Utf8)]
        internal static partial Status OpenEx(string device, UInt32 flags, ref IntPtr handle);

        /// <summary>
        /// Open by Location
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_OpenExLoc")]
        internal static partial Status OpenExLoc(UInt32 deviceLocation, UInt32 flags, ref IntPtr handle);

        /// <summary>
        /// Purge receive and transmit buffers.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_Purge")]
        internal static partial Status Purge(FtdiHandle handle, UInt32 mask);

        /// <summary>
        /// Read data from the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_Read")]
        internal static partial Status Read(
            FtdiHandle handle,
            [Out] Byte[] buffer,
            UInt32 bytesToRead,
            ref UInt32 bytesReturned);

        /// <summary>
        /// Send a reset signal to the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ResetDevice")]
        internal static partial Status ResetDevice(FtdiHandle handle);

        /// <summary>
        /// Send a reset signal to the port.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ResetPort")]
        internal static partial Status ResetPort(FtdiHandle handle);

        /// <summary>
        /// Restart the in task (API requires that this function is called
        /// twice in succession to function correctly)
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_RestartInTask")]
        internal static partial Status RestartInTask(FtdiHandle handle);

        /// <summary>
        /// Set the baud rate for the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetBaudRate")]
        internal static partial Status SetBaudRate(FtdiHandle handle, UInt32 baudRate);

        /// <summary>
        /// Set the data bit to be used on the device. The function sets
        /// the value of the chip's data bit value.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetBitMode")]
        internal static partial Status SetBitMode(FtdiHandle handle, Byte mask, Byte mode);

        /// <summary>
        /// Turn off break on the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetBreakOff")]
        internal static partial Status SetBreakOff(FtdiHandle handle);

        /// <summary>
        /// Set break on the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetBreakOn")]
        internal static partial Status SetBreakOn(FtdiHandle handle);

        /// <summary>
        /// Set the character format for the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetDataCharacteristics")]
        internal static partial Status SetDataCharacteristics(
            FtdiHandle handle,
            Byte wordLength,
            Byte stopBits,
            Byte parity);

        /// <summary>
        /// Set the deadman timeout value (MPSSE only).
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetDeadmanTimeout")]
        internal static partial Status SetDeadmanTimeout(FtdiHandle handle, UInt32 timeout);

        /// <summary>
        /// Set the baud rate to a specific value.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetDivisor")]
        internal static partial Status SetDivisor(FtdiHandle handle, UInt16 divisor);

        /// <summary>
        /// This function sets the DTR line to logic high.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetDtr")]
        internal static partial Status SetDtr(FtdiHandle handle);

        /// <summary>
        /// This function can be used to cause the call to FT_GetStatus()
        /// to return if an event occurs and this event is recorded in the
        /// Event Status Mask. The event handle is signaled as a result
        /// of this same event. The call to FT_GetStatus() returns the
        /// event that triggered the event.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetEventNotification")]
        internal static partial Status SetEventNotification(
            FtdiHandle handle,
            UInt32 eventMask,
            SafeHandle hEvent);

        /// <summary>
        /// Set the flow control type for the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetFlowControl")]
        internal static partial Status SetFlowControl(
            FtdiHandle handle,
            UInt16 flowControl,
            Byte xOnChar,
            Byte xOffChar);

        /// <summary>
        /// Set special characters for the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetChars")]
        internal static partial Status SetChars(
            FtdiHandle handle,
            Byte eventChar,
            Byte eventCharEnable,
            Byte errorChar,
            Byte errorCharEnable);

        /// <summary>
        /// This function sets the latency timer value.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetLatencyTimer")]
        internal static partial Status SetLatencyTimer(FtdiHandle handle, Byte latency);

        /// <summary>
        /// This function sets the number of allowed pipe retries before
        /// requesting a Pipe Reset.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetResetPipeRetryCount")]
        internal static partial Status SetResetPipeRetryCount(FtdiHandle handle, UInt32 count);

        /// <summary>
        /// This function sets the RTS line to logic high.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetRts")]
        internal static partial Status SetRts(FtdiHandle handle);

        /// <summary>
        /// This function sets the read and write timeouts for the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetTimeouts")]
        internal static partial Status SetTimeouts(FtdiHandle handle, UInt32 readTimeout, UInt32 writeTimeout);

        /// <summary>
        /// Set USB request transfer sizes
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_SetUSBParameters")]
        internal static partial Status SetUsbParameters(FtdiHandle handle, UInt32 inTransferSize, UInt32 outTransferSize);

        /// <summary>
        /// Stops the driver's IN task
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_StopInTask")]
        internal static partial Status StopInTask(FtdiHandle handle);

        /// <summary>
        /// Write data to the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_Write")]
        internal static partial Status Write(
            FtdiHandle handle,
            [In] Byte[] buffer,
            UInt32 bytesToWrite,
            ref UInt32 bytesWritten);

        #endregion

        #region EEPROM Methods

        /// <summary>
        /// Read a word in user EEPROM area of an FT232R or FT245R,
        /// FT2232 or FT232B or FT4232B or FT232H or FT2233HP,
        /// FT4233HP or FT232HP or FT233HP or FT4232HP device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_ReadEE")]
        internal static partial Status ReadEeprom(FtdiHandle handle, UInt16 wordOffset, ref UInt16 value);

        /// <summary>
        /// Write a word in user EEPROM area of an FT232R or FT245R, or an FT2232 
        /// or FT232B or FT4232B or FT232H or FT2233HP, FT4233HP or FT232HP or
        /// FT233HP or FT4232HP device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_WriteEE")]
        internal static partial Status WriteEeprom(FtdiHandle handle, UInt16 wordOffset, UInt16 value);

        /// <summary>
        /// Erase the whole "user" area in the eeprom which is used by
        /// FT2232C / FT232R / FT245R / FT2232H / FT4232H / FT232H
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_EraseEE")]
        internal static partial Status EraseEeprom(FtdiHandle handle);

        /// <summary>
        /// Read the contents of the EEPROM associated with the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_EE_Read")]
        internal static partial Status EepromRead(FtdiHandle handle, [Out] Byte[] eepromData);

        /// <summary>
        /// Program the contents of the EEPROM associated with the device.
        /// </summary>
        [LibraryImport(DllName, EntryPoint = "FT_EE_Program")]
        internal static partial Status EepromProgram(FtdiHandle handle, [In] Byte[] eepromData);

        #endregion
    }
}
