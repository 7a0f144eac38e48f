/*
 * Decides from a ValidationResult whether a license is accepted.
 */
using Oblafen.License;

namespace Oblafen.Applications.License
{
    public interface ILicenseValidator
    {
        bool Validate(ValidationResult validationResult);
    }
}
