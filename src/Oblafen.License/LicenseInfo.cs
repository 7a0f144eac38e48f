/*
 * Describes a license bound to a device and a system, with JSON round-tripping and a fingerprint
 * of the hardware it targets.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Oblafen.License;

public record LicenseInfo(DeviceInfo Device,
                          SystemInfo System,
                          string AppId,
                          string UserId,
                          ParameterCollection Parameters,
                          LicenseType LicenseType,
                          DateTime Expiration)
{
    public string ToJson() => JsonSerializer.Serialize(this);

	public static LicenseInfo FromJson(string licenseInfoJson) => JsonSerializer.Deserialize<LicenseInfo>(licenseInfoJson);

	/// <summary>
	/// Only System and Device are hashed, so changing the expiration or user leaves the fingerprint
	/// unchanged. The 32-byte SHA-256 digest becomes a 44-character Base64 string.
	/// </summary>
	public string GetSystemDeviceHash()
	{
		var device = new SystemDevice(System, Device);

        string json = JsonSerializer.Serialize(device);

        // convert to base64 for shorter representation
		return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
    }
}
