/*
 * Result codes numbered from zero in declaration order: Ok is 0, and moving a member renumbers
 * every member after it.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum Status : int
{
  Ok,
  DeviceHandleInvalid,
  DeviceNotFound,
  DeviceNotOpen,
  IoError,
  InsufficientResources,
  InvalidParameter,
  InvalidBaudRate,
  DeviceNotOpenedForErase,
  DeviceNotOpenedForWrite,
  FailedToWriteToDevice,
  EepromReadFailed,
  EepromWriteFailed,
  EepromEraseFailed,
  EepromNotPresent,
  EepromIsBlank,
  InvalidArguments,
  NotSupported,
  OtherError,
}
