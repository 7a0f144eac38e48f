/*
 * Accepts a license only when its signature is valid, it has not expired against local time, and
 * every configured key appears in LicenseMatches with a true value.
 */
using Oblafen.License;
using System.Linq;

namespace Oblafen.Applications.License
{
    public class EnumerableLicenseValidator : ILicenseValidator
    {
        private readonly string[] keys;

        public EnumerableLicenseValidator(params string[] keys)
        {
            this.keys = keys;
        }

        public bool Validate(ValidationResult validationResult)
        {
            if (validationResult.SignatureValidity)
            {
                var expiration = validationResult.Expiration < System.DateTime.Now;
                // With no keys, All yields true; keys {a,b} against matches {a:true,b:false} fail
                // because b is false.
                var matches = keys.All(x => validationResult.LicenseMatches.ContainsKey(x) && validationResult.LicenseMatches[x]);

                return !expiration & matches;
            }

            return false;
        }
    }
}
