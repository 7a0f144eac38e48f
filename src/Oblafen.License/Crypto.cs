/*
 * Creates RSA key pairs as Base64 PKCS#1 blobs and verifies SHA-256 digests against PKCS#1 v1.5
 * signatures.
 */
using System.Security.Cryptography;

namespace Oblafen.License;

public static class Crypto
{
	public static (string PublicKey, string PrivateKey) CreateKeys()
	{
		using var provider = RSA.Create();

		byte[] privateKey = provider.ExportRSAPrivateKey();

		return (Convert.ToBase64String(provider.ExportRSAPublicKey()),
				Convert.ToBase64String(privateKey));
	}

	public static bool VerifyHash(byte[] hash, byte[] signature, byte[] publicKey)
	{
		using var provider = RSA.Create();

		// Expects raw PKCS#1 public-key bytes, so callers decode the Base64 form first.
		provider.ImportRSAPublicKey(publicKey, out int _);

		return provider.VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
	}
}
