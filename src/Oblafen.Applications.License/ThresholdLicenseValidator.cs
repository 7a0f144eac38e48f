/*
 * Accepts a license only when its signature is valid, it has not expired against local time, and
 * at least threshold matches are true.
 */
using Oblafen.License;
using System.Linq;

namespace Oblafen.Applications.License
{
    public class ThresholdLicenseValidator : ILicenseValidator
    {
        private readonly int threshold;

        public ThresholdLicenseValidator(int threshold)
        {
            this.threshold = threshold;
        }

        public bool Validate(ValidationResult validationResult)
        {
            if (validationResult.SignatureValidity)
            {
                var expiration = validationResult.Expiration < System.DateTime.Now;
                // With threshold 2, matches {a:true,b:true,c:false} count 2 and pass; a threshold
                // of 0 always passes this check.
                var matches = validationResult.LicenseMatches.Count(x => x.Value) >= threshold;

                return !expiration & matches;
            }

            return false;
        }
    }
}
