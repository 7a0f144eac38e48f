/*
 * Declares the managed entry points into the FTDI D2XX native library, ftd2xx.dll, with
 * LibraryImport, so the marshalling code is generated at compile time. Every call returns the
 * driver's Status code and gives no managed exception, so callers must check it. Device discovery
 * runs through the list calls, opening gives back a raw nint handle, and the later I/O and
 * configuration calls take that device as an FtdiHandle. Output values come back through ref
 * parameters and caller-allocated arrays, because no call here returns data directly.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using Oblafen.Ftdi.DataTypes;
using Microsoft.Win32.SafeHandles;

namespace Oblafen.Ftdi
{
    public static partial class FtdiNativeMethodsX86
    {
        /// <summary>
        /// Takes the bare nint rather than an FtdiHandle, so a caller can close a handle value that
        /// is not wrapped.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Close")]
        internal static partial Status Close(nint handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Reload")]
        internal static partial Status Reload(uint vid, uint pid);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Rescan")]
        internal static partial Status Rescan();

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ClrDtr")]
        internal static partial Status ClearDtr(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ClrRts")]
        internal static partial Status ClearRts(FtdiHandle handle);

        /// <summary>
        /// On success numberOfDevices holds the count, and GetDeviceInfoDetail indexes below it.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_CreateDeviceInfoList")]
        internal static partial Status CreateDeviceInfoList(ref uint numberOfDevices);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_CyclePort")]
        internal static partial Status CyclePort(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetBitMode")]
        internal static partial Status GetBitMode(FtdiHandle handle, ref byte mode);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetComPortNumber")]
        internal static partial Status GetComPortNumber(FtdiHandle handle, ref uint comPortNumber);

        /// <summary>
        /// The native side gets only a pointer to each [Out] array and no length, so the caller
        /// must allocate arrays big enough for whatever the driver writes.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetDeviceInfo")]
        internal static partial Status GetDeviceInfo(FtdiHandle handle, ref uint type, ref uint id, [Out] byte[] serialNumber, [Out] byte[] description, nint dummy);

        /// <summary>
        /// index should come from the range counted by CreateDeviceInfoList, and the handle written
        /// back is a raw nint. The serialNumber and description buffers have the same caller-sizing
        /// rule as in GetDeviceInfo.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetDeviceInfoDetail")]
        internal static partial Status GetDeviceInfoDetail(uint index, ref uint flags, ref DeviceType chipType, ref uint id, ref uint locationId, [Out] byte[] serialNumber, [Out] byte[] description, ref nint handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetDriverVersion")]
        internal static partial Status GetDriverVersion(FtdiHandle handle, ref uint version);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetLatencyTimer")]
        internal static partial Status GetLatencyTimer(FtdiHandle handle, ref byte latency);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetLibraryVersion")]
        internal static partial Status GetLibraryVersion(ref uint version);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetModemStatus")]
        internal static partial Status GetModemStatus(FtdiHandle handle, ref uint modemStatus);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetQueueStatus")]
        internal static partial Status GetQueueStatus(FtdiHandle handle, ref uint amountInRxQueue);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_GetStatus")]
        internal static partial Status GetStatus(FtdiHandle handle, ref uint amountInRxQueue, ref uint amountInTxQueue, ref uint eventStatus);

        /// <summary>
        /// The meaning of index and deviceName depends on flags, and deviceName must be large
        /// enough for what the driver writes.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ListDevices")]
        internal static partial Status ListDevices(uint index, [Out] byte[] deviceName, uint flags);

        /// <summary>
        /// On success the handle is written into a raw nint, which the caller must wrap before
        /// passing it to the FtdiHandle-based calls.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Open")]
        internal static partial Status Open(uint index, ref nint handle);

        /// <summary>
        /// The device string is marshalled as an 8-bit string. The flags argument tells the driver
        /// how to interpret the string, so the two must agree.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_OpenEx", StringMarshalling = StringMarshalling.Utf8)]
        internal static partial Status OpenEx(string device, uint flags, ref nint handle);

        /// <summary>
        /// deviceLocation is a location id such as the one GetDeviceInfoDetail reports through
        /// locationId.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_OpenExLoc")]
        internal static partial Status OpenExLoc(uint deviceLocation, uint flags, ref nint handle);

        /// <summary>
        /// mask is a bit set, so several buffers can be purged in one call.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Purge")]
        internal static partial Status Purge(FtdiHandle handle, uint mask);

        /// <summary>
        /// bytesToRead must not exceed buffer.Length, because the driver sees only the pointer.
        /// bytesReturned can come back smaller than bytesToRead, for example 10 of 64, so callers
        /// should use it rather than the requested size.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Read")]
        internal static partial Status Read(FtdiHandle handle, [Out] byte[] buffer, uint bytesToRead, ref uint bytesReturned);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ResetDevice")]
        internal static partial Status ResetDevice(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ResetPort")]
        internal static partial Status ResetPort(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_RestartInTask")]
        internal static partial Status RestartInTask(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetBaudRate")]
        internal static partial Status SetBaudRate(FtdiHandle handle, uint baudRate);

        /// <summary>
        /// mask selects the pins and mode selects the bit mode, and both go to the driver as raw
        /// bytes.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetBitMode")]
        internal static partial Status SetBitMode(FtdiHandle handle, byte mask, byte mode);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetBreakOff")]
        internal static partial Status SetBreakOff(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetBreakOn")]
        internal static partial Status SetBreakOn(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetDataCharacteristics")]
        internal static partial Status SetDataCharacteristics(FtdiHandle handle, byte wordLength, byte stopBits, byte parity);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetDeadmanTimeout")]
        internal static partial Status SetDeadmanTimeout(FtdiHandle handle, uint timeout);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetDivisor")]
        internal static partial Status SetDivisor(FtdiHandle handle, ushort divisor);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetDtr")]
        internal static partial Status SetDtr(FtdiHandle handle);

        /// <summary>
        /// Because hEvent is a SafeHandle, the generated marshaller keeps it referenced for the
        /// length of the call.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetEventNotification")]
        internal static partial Status SetEventNotification(FtdiHandle handle, uint eventMask, SafeHandle hEvent);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetFlowControl")]
        internal static partial Status SetFlowControl(FtdiHandle handle, ushort flowControl, byte xOnChar, byte xOffChar);

        /// <summary>
        /// Each enable byte switches its character on when nonzero and off when zero.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetChars")]
        internal static partial Status SetChars(FtdiHandle handle, byte eventChar, byte eventCharEnable, byte errorChar, byte errorCharEnable);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetLatencyTimer")]
        internal static partial Status SetLatencyTimer(FtdiHandle handle, byte latency);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetResetPipeRetryCount")]
        internal static partial Status SetResetPipeRetryCount(FtdiHandle handle, uint count);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetRts")]
        internal static partial Status SetRts(FtdiHandle handle);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetTimeouts")]
        internal static partial Status SetTimeouts(FtdiHandle handle, uint readTimeout, uint writeTimeout);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_SetUSBParameters")]
        internal static partial Status SetUsbParameters(FtdiHandle handle, uint inTransferSize, uint outTransferSize);

        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_StopInTask")]
        internal static partial Status StopInTask(FtdiHandle handle);

        /// <summary>
        /// bytesToWrite must not exceed buffer.Length, because the driver reads it through the
        /// pointer. bytesWritten reports the count actually sent, which may be lower.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_Write")]
        internal static partial Status Write(FtdiHandle handle, [In] byte[] buffer, uint bytesToWrite, ref uint bytesWritten);

        /// <summary>
        /// wordOffset counts 16-bit words, not bytes, so word 3 begins at byte 6.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_ReadEE")]
        internal static partial Status ReadEeprom(FtdiHandle handle, ushort wordOffset, ref ushort value);

        /// <summary>
        /// Writes one 16-bit word at a word offset and does not merge with the existing contents.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_WriteEE")]
        internal static partial Status WriteEeprom(FtdiHandle handle, ushort wordOffset, ushort value);

        /// <summary>
        /// Erases the whole EEPROM, so it should come before any rewrite that relies on blank
        /// cells.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_EraseEE")]
        internal static partial Status EraseEeprom(FtdiHandle handle);

        /// <summary>
        /// The driver fills eepromData through a pointer with no length argument, so the array size
        /// must be fixed by the caller.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_EE_Read")]
        internal static partial Status EepromRead(FtdiHandle handle, [Out] byte[] eepromData);

        /// <summary>
        /// The array is marshalled as input only, so changes the driver makes to it are not copied
        /// back.
        /// </summary>
        [LibraryImport("ftd2xx.dll", EntryPoint = "FT_EE_Program")]
        internal static partial Status EepromProgram(FtdiHandle handle, [In] byte[] eepromData);
    }
}
