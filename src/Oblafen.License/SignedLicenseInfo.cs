/*
 * Pairs a license with its Base64 signature as the signed-license JSON.
 */
namespace Oblafen.License;

public record SignedLicenseInfo(LicenseInfo LicenseInfo, string Signature);
