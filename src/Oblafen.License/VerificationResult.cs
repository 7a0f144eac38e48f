/*
 * Holds the outcome of license verification. Because the constructor is private, instances come
 * only from Invalid, which carries a reason and a key index of -1, or from Valid, which carries
 * the license info and a key index.
 */
using System.Diagnostics.CodeAnalysis;

namespace Oblafen.License;

public class VerificationResult
{
    private readonly bool _isValid;

    /// <summary>
    /// Tells nullable analysis that LicenseInfo is non-null once IsValid is true, so callers need
    /// no extra null check.
    /// </summary>
    [MemberNotNullWhen(true, nameof(LicenseInfo))]
    public bool IsValid => _isValid;
    public int KeyIndex { get; }
    public LicenseInfo? LicenseInfo { get; }
    public string? Reason { get; }

    private VerificationResult(bool isValid, string? reason, LicenseInfo? licenseInfo, int keyIndex)
    {
        _isValid = isValid;
        Reason = reason;
        LicenseInfo = licenseInfo;
        KeyIndex = keyIndex;
    }

    public static VerificationResult Invalid(string reason) => new(false, reason, null, -1);
    public static VerificationResult Valid(LicenseInfo licenseInfo, int keyIndex) => new(true, null, licenseInfo, keyIndex);
}
