/*
 * Turns the Status codes returned by native FTDI calls into exceptions. Callers pass each status
 * to ThrowIfError, which lets Ok through and otherwise throws with text chosen by
 * FtStatusToString.
 */
using System;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi;

[Serializable]
internal class FtdiException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FtdiException"/> class.
    /// </summary>
    /// <param name="status">The status of the FTDI operation that led to the exception.</param>
    public FtdiException(Status status)
        : base(FtStatusToString(status))
    {
    }
    
    /// <summary>
    /// Guard to call after each native call: only Status.Ok passes, and any other value throws,
    /// including codes the mapping does not list.
    /// </summary>
    public static void ThrowIfError(Status status)
    {
        if (status != Status.Ok)
            throw new FtdiException(status);
    }
    
    /// <summary>
    /// Each listed status maps to fixed text, and any unlisted value falls through to the generic
    /// message. Ok keeps an entry because the public constructor accepts any status.
    /// </summary>
    private static string FtStatusToString(Status ftStatus) => ftStatus switch
    {
        Status.Ok => "Ok",
        Status.DeviceHandleInvalid => "Invalid handle for FTDI device.",
        Status.DeviceNotFound => "FTDI device not found.",
        Status.DeviceNotOpen => "FTDI device not opened.",
        Status.IoError => "FTDI device IO error.",
        Status.InsufficientResources => "Insufficient resources.",
        Status.InvalidParameter => "Invalid parameter for FTD2XX function call.",
        Status.InvalidBaudRate => "Invalid Baud rate for FTDI device.",
        Status.DeviceNotOpenedForErase => "FTDI device not opened for erase.",
        Status.DeviceNotOpenedForWrite => "FTDI device not opened for write.",
        Status.FailedToWriteToDevice => "Failed to write to FTDI device.",
        Status.EepromReadFailed => "Failed to read FTDI device EEPROM.",
        Status.EepromWriteFailed => "Failed to write FTDI device EEPROM.",
        Status.EepromEraseFailed => "Failed to erase FTDI device EEPROM.",
        Status.EepromNotPresent => "No EEPROM fitted to FTDI device.",
        Status.EepromIsBlank => "FTDI device EEPROM not programmed.",
        Status.InvalidArguments => "Invalid arguments for FTD2XX function call.",
        _ => "An unexpected error has occurred when trying to communicate with the FTDI device.",
    };
}
