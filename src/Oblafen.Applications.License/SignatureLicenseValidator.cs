/*
 * Accepts a license on its signature alone, ignoring expiry and license matches.
 */
using Oblafen.License;

namespace Oblafen.Applications.License
{
    public class SignatureLicenseValidator : ILicenseValidator
    {
        public bool Validate(ValidationResult validationResult)
        {
            return validationResult.SignatureValidity;
        }
    }
}
