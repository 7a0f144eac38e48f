/*
 * Immutable record that bundles a validation's signature check and error, license matches,
 * parameters, license type, expiration, and user and app identifiers.
 */
namespace Oblafen.License;

public record ValidationResult(
    bool SignatureValidity,
    string SignatureError,
    MatchCollection LicenseMatches,
    ParameterCollection Parameters,
    LicenseType LicenseType,
    DateTime Expiration,
    string UserId,
    string AppId
);
