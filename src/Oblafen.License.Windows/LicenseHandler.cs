using System.Text;
using System.Net.Http.Headers;
using Oblafen.License;

namespace Oblafen.License.Windows;

/// <summary>
/// Class <c>LicenseHandler</c> is used to retrieve a license from the license server and to validate the license.
/// </summary>
public class LicenseHandler
{
    /// <summary>
    /// One shared client for all instances avoids exhausting sockets by creating a client per
    /// request.
    /// </summary>
    private static readonly HttpClient client = new();
    private readonly string licenseServer;
    private readonly string[] publicKeys;

    /// <summary>
    /// Constructor <c>LicenseHandler</c> initializes a new instance of the <c>LicenseHandler</c> class.
    /// </summary>
    /// <param name="licenseServer">The address of the license server.</param>
    /// <param name="publicKeys">Public keys used to verify the license signature.</param>
    public LicenseHandler(string licenseServer, string[] publicKeys)
    {
        this.licenseServer = licenseServer;
        this.publicKeys = publicKeys;
    }

    /// <summary>
    /// Method <c>RequestStandardLicense</c> asks the licensing server to issue a new standard license.
    /// </summary>
    /// <param name="appId">The id of the app requesting the license.</param>
    /// <param name="userId">The license for whom will be issued.</param>
    /// <param name="parameters">Additional information that will be added to the license.</param>
    /// <param name="cancellationToken">Cancellation token to abort an ongoing request.</param>
    /// <exception cref="Oblafen.License.Windows.LicenseHandlerException">Exception is thrown if an error occurred during the request.</exception>
    /// <returns>New standard license in base32 encoding.</returns>
    public async Task<string> RequestStandardLicense(string appId, string userId, ParameterCollection parameters, CancellationToken cancellationToken)
    {
        // Expiry is sent as DateTime.MaxValue, so any expiry in the issued license is whatever the
        // server sets.
        LicenseInfo licenseInfo = new
        (
            InfoHelper.GetDeviceInfo(),
            InfoHelper.GetSystemInfo(),
            appId,
            userId,
            parameters,
            LicenseType.Standard,
            Expiration: DateTime.MaxValue
        );

        return await GetLicense(licenseInfo, cancellationToken);
    }

    /// <summary>
    /// Method <c>RequestTrialLicense</c> asks the licensing server to issue a new trial license.
    /// </summary>
    /// <param name="appId">The id of the app requesting the license.</param>
    /// <param name="parameters">Additional information that will be added to the license.</param>
    /// <param name="cancellationToken">Cancellation token to abort an ongoing request.</param>
    /// <exception cref="Oblafen.License.Windows.LicenseHandlerException">Exception is thrown if an error occurred during the request.</exception>
    /// <returns>New trial license in base32 encoding.</returns>
    public async Task<string> RequestTrialLicense(string appId, ParameterCollection parameters, CancellationToken cancellationToken)
    {
        // Trial requests carry the fixed user id "Trial" instead of a caller-supplied one.
        LicenseInfo licenseInfo = new
        (
            InfoHelper.GetDeviceInfo(),
            InfoHelper.GetSystemInfo(),
            appId,
            "Trial",
            parameters,
            LicenseType.Trial,
            Expiration: DateTime.MaxValue
        );
        return await GetLicense(licenseInfo, cancellationToken);
    }

    /// <summary>
    /// Method <c>Validate</c> validates a license based on the hardware and system information of the local device.
    /// </summary>
    /// <param name="license">The license to be validated.</param>
    /// <returns>A <c>ValidationResult</c> containing information about the license validity and optionally the reason for the license to be invalid.</returns>
    public ValidationResult Validate(string license)
    {
        // The license is Base32 text that decodes to UTF-8 before signature verification; a
        // malformed string may throw here rather than produce an invalid result.
        VerificationResult verificationResult = LicenseCrypto.VerifyLicense(Encoding.UTF8.GetString(Base32Converter.FromString(license)), publicKeys);
        // A valid signature still returns true even when no identifier matches; callers must
        // inspect the match collection to decide whether the license belongs to this machine.
        if (verificationResult.IsValid)
        {
            MatchCollection deviceMatches = InfoHelper.GetDeviceInfo().Compare(verificationResult.LicenseInfo.Device);
            MatchCollection systemMatches = InfoHelper.GetSystemInfo().Compare(verificationResult.LicenseInfo.System);
            return new ValidationResult(
                true,
                null,
                deviceMatches.Concat(systemMatches),
                verificationResult.LicenseInfo.Parameters,
                verificationResult.LicenseInfo.LicenseType,
                verificationResult.LicenseInfo.Expiration,
                verificationResult.LicenseInfo.UserId,
                verificationResult.LicenseInfo.AppId
            );
        }
        else
        {
            // Invalid licenses get neutral placeholders (None type, MinValue expiry, empty ids) so
            // callers never see null fields.
            return new ValidationResult(false, verificationResult.Reason, new(), new(), LicenseType.None, DateTime.MinValue, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Method <c>GetLicense</c> issues a new license.
    /// </summary>
    /// <param name="licenseInfo">A <c>LicenseInfo</c> object containing information about the license holder that will be put in the license.</param>
    /// <param name="cancellationToken">Cancellation token to abort an ongoing request.</param>
    /// <exception cref="Oblafen.License.Windows.LicenseHandlerException">Exception is thrown if an error occurred during the request.</exception>
    /// <returns>New license in base32 encoding.</returns>
    private async Task<string> GetLicense(LicenseInfo licenseInfo, CancellationToken cancellationToken)
    {
        string json = licenseInfo.ToJson();

        // Network failures and cancellation surface as HttpClient exceptions, not
        // LicenseHandlerException; only non-success status codes are wrapped.
        HttpResponseMessage response = await client.PostAsync(licenseServer, new StringContent(json, new MediaTypeHeaderValue("application/json")), cancellationToken);

        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsStringAsync(cancellationToken);
        }
        else
        {
            // The message combines numeric code and name, e.g. 404 gives "404 NotFound".
            throw new LicenseHandlerException(((int)response.StatusCode) + " " + response.StatusCode, response.StatusCode);
        }
    }
}
