using Oblafen.Applications.License;
using Oblafen.License;
using Xunit;

namespace ComGuruTerminal.Tests;

public class LicenseValidatorTests
{
    private static readonly DeviceInfo Device = new("Maker", "Board", "B1", "C1", "Cpu", "00:11", "D1");
    private static readonly SystemInfo System1 = new("S1");

    /// <summary>
    /// The expiration is now plus daysLeft, so a negative value makes the license already expired.
    /// Reason and parameters stay empty.
    /// </summary>
    private static ValidationResult Result(bool signature, int daysLeft, params (string Key, bool Match)[] matches) =>
        new(signature, "", new MatchCollection(matches.ToDictionary(m => m.Key, m => m.Match)), new(), LicenseType.Standard,
            DateTime.Now.AddDays(daysLeft), "user", "app");

    // Built the way 003 LicenseHandler.Validate builds it, comparing against this machine's Device/System1.
    private static ValidationResult Validate(string signed, string publicKey)
    {
        // VerifyLicense takes an array of accepted public keys. Only the test key is passed.
        VerificationResult v = LicenseCrypto.VerifyLicense(signed, [publicKey]);
        return v.IsValid
            ? new(true, "", Device.Compare(v.LicenseInfo.Device).Concat(System1.Compare(v.LicenseInfo.System)), v.LicenseInfo.Parameters,
                v.LicenseInfo.LicenseType, v.LicenseInfo.Expiration, v.LicenseInfo.UserId, v.LicenseInfo.AppId)
            : new(false, v.Reason!, new(), new(), LicenseType.None, DateTime.MinValue, "", "");
    }

    [Fact]
    public void SignedLicencePassesEveryValidatorAndTamperedOneFailsEvery()
    {
        // throwaway key pair, used only inside this test
        var (publicKey, privateKey) = Crypto.CreateKeys();
        string signed = LicenseCrypto.SignLicense(new LicenseInfo(Device, System1, "app", "user", new(), LicenseType.Standard,
            DateTime.Now.AddYears(1)), privateKey);
        // The NotEqual check proves the replacement actually hit. Otherwise the tampered case
        // would just re-check the signed text.
        string tampered = signed.Replace("\"UserId\":\"user\"", "\"UserId\":\"other\"");
        Assert.NotEqual(signed, tampered);
        // The threshold is the least number of true matches needed, as the theory below shows with
        // 2.
        ILicenseValidator[] validators = [new SignatureLicenseValidator(), new ThresholdLicenseValidator(8), new EnumerableLicenseValidator("CpuId", "SystemId")];

        Assert.All(validators, v => Assert.True(v.Validate(Validate(signed, publicKey))));
        Assert.All(validators, v => Assert.False(v.Validate(Validate(tampered, publicKey))));
    }

    [Theory]
    [InlineData(true, 10, true)]
    [InlineData(false, 10, false)]
    [InlineData(true, -1, false)]
    public void ThresholdNeedsEnoughTrueMatchesAndNoExpiry(bool secondMatch, int daysLeft, bool expected) =>
        Assert.Equal(expected, new ThresholdLicenseValidator(2).Validate(
            Result(true, daysLeft, ("CpuId", true), ("SystemId", secondMatch), ("BoardSerial", false))));

    [Theory]
    [InlineData(true, true, 10, true)]
    [InlineData(true, false, 10, false)]
    [InlineData(false, true, 10, false)]
    [InlineData(true, true, -1, false)]
    public void EnumerableNeedsEveryNamedKeyTrueAndNoExpiry(bool cpu, bool systemPresent, int daysLeft, bool expected)
    {
        // A named key that is absent fails the same way as one that is false.
        var matches = systemPresent ? new[] { ("CpuId", cpu), ("SystemId", true) } : new[] { ("CpuId", cpu) };
        Assert.Equal(expected, new EnumerableLicenseValidator("CpuId", "SystemId").Validate(Result(true, daysLeft, matches)));
    }

    [Fact]
    public void SignatureValidatorIgnoresExpiryAndMatchesButOthersRejectBadSignature()
    {
        Assert.True(new SignatureLicenseValidator().Validate(Result(true, -1, ("CpuId", false))));
        // No required matches and no named keys still fail once the signature is bad.
        Assert.False(new ThresholdLicenseValidator(0).Validate(Result(false, 10)));
        Assert.False(new EnumerableLicenseValidator().Validate(Result(false, 10)));
    }
}
