/*
 * Groups system and device so their combined JSON can be hashed as one fingerprint.
 */
namespace Oblafen.License;

public record SystemDevice(SystemInfo System, DeviceInfo Device);
