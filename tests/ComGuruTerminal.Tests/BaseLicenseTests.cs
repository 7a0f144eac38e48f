using Oblafen.License;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseLicenseTests
{
    private static readonly DeviceInfo Device = new("Maker", "Board", "B1", "C1", "Cpu", "00:11", "D1");

    private static LicenseInfo NewLicense() => new(Device, new SystemInfo("S1"), "app", "user",
        new ParameterCollection { ["seats"] = "1" }, LicenseType.Standard, new DateTime(2030, 1, 1));

    [Fact]
    public void SignedLicenceVerifiesWithItsKeyAndTamperedOneFails()
    {
        // throwaway key pairs, used only inside this test
        var (otherPublic, _) = Crypto.CreateKeys();
        var (publicKey, privateKey) = Crypto.CreateKeys();
        LicenseInfo license = NewLicense();
        string signed = LicenseCrypto.SignLicense(license, privateKey);

        // Keys are tried in order. KeyIndex is the position of the key that verified, 1 here
        // because otherPublic comes first.
        VerificationResult ok = LicenseCrypto.VerifyLicense(signed, [otherPublic, publicKey]);
        Assert.True(ok.IsValid);
        Assert.Equal(1, ok.KeyIndex);
        Assert.Equal(license.AppId, ok.LicenseInfo.AppId);
        Assert.Equal(license.Expiration, ok.LicenseInfo.Expiration);

        // The signed text holds the expiration as "2030-01-01". The NotEqual check makes sure the
        // replacement really changed it, so the failure below comes from tampering.
        string tampered = signed.Replace("2030-01-01", "2099-01-01");
        Assert.NotEqual(signed, tampered);
        VerificationResult bad = LicenseCrypto.VerifyLicense(tampered, [publicKey]);
        Assert.False(bad.IsValid);
        // A failed verification reports KeyIndex -1.
        Assert.Equal(-1, bad.KeyIndex);
        Assert.False(LicenseCrypto.VerifyLicense(signed, [otherPublic]).IsValid);
    }

    [Fact]
    public void CompareMarksOnlyMismatchedFieldsAndConcatJoinsResults()
    {
        // One entry per compared field, 7 device fields and 1 system field, so 8. "b1" against
        // "B1" counts as a mismatch, so the comparison is case-sensitive.
        MatchCollection matches = Device.Compare(Device with { BoardSerial = "b1" })
            .Concat(new SystemInfo("S1").Compare(new SystemInfo("S2")));
        Assert.Equal(8, matches.Count);
        Assert.Equal(["BoardSerial", "SystemId"], matches.Where(m => !m.Value).Select(m => m.Key));
    }

    [Fact]
    public void SystemDeviceHashChangesWithAnyDeviceField()
    {
        LicenseInfo license = NewLicense();
        // The hash length stays 44 characters. AppId is left out of the hash, while a change in
        // the case of a device field changes it.
        Assert.Equal(44, license.GetSystemDeviceHash().Length);
        Assert.Equal(license.GetSystemDeviceHash(), (license with { AppId = "other" }).GetSystemDeviceHash());
        Assert.NotEqual(license.GetSystemDeviceHash(), (license with { Device = Device with { CpuId = "c1" } }).GetSystemDeviceHash());
    }
}
