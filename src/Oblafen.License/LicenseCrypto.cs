/*
 * Signs a license by hashing its JSON form with SHA-256, then wraps the license and the Base64
 * signature together in JSON. Verification reverses this against a list of public keys. The hash
 * is recomputed from the deserialized record rather than stored, so signing and verifying must
 * serialize LicenseInfo the same way.
 */
using System.Security.Cryptography;
using System.Text.Json;

namespace Oblafen.License;

public static class LicenseCrypto
{
	public static string SignLicense(LicenseInfo licenseInfo, string base64PrivateKey)
	{
		using var provider = RSA.Create();

		byte[] privateKey = Convert.FromBase64String(base64PrivateKey);

		provider.ImportRSAPrivateKey(privateKey, out int _);

		var formatter = new RSAPKCS1SignatureFormatter(provider);
		// This must match the SHA-256 digest that HashLicense produces and the algorithm that
		// Crypto.VerifyHash checks with.
		formatter.SetHashAlgorithm(nameof(SHA256));

		byte[] hash = HashLicense(licenseInfo);
		byte[] signature = formatter.CreateSignature(hash);

		string base64Signature = Convert.ToBase64String(signature);

		return JsonSerializer.Serialize(new SignedLicenseInfo(licenseInfo, base64Signature));
	}

	public static VerificationResult VerifyLicense(string signedLicense, string[] base64PublicKeys)
	{
		var signedLicenseInfo = JsonSerializer.Deserialize<SignedLicenseInfo>(signedLicense);

		if (signedLicenseInfo == null)
			return VerificationResult.Invalid("Unable to verify license");

		byte[] hash = HashLicense(signedLicenseInfo.LicenseInfo);
		byte[] signature = Convert.FromBase64String(signedLicenseInfo.Signature);

		// Keys are tried in order, and the index of the first matching key is returned, so callers
		// can tell which key signed the license.
		for (int i = 0; i < base64PublicKeys.Length; i++)
		{
			byte[] publicKey = Convert.FromBase64String(base64PublicKeys[i]);

			if (Crypto.VerifyHash(hash, signature, publicKey))
				return VerificationResult.Valid(signedLicenseInfo.LicenseInfo, i);
		}

		return VerificationResult.Invalid("License not valid.");
	}

	private static byte[] HashLicense(LicenseInfo licenseInfo)
	{
		using var stream = new MemoryStream();

		JsonSerializer.Serialize(stream, licenseInfo);

		return SHA256.HashData(stream.ToArray());
	}
}
