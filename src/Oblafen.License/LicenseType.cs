/*
 * Lists the license kinds; None is first, so it is the enum's default value.
 */
namespace Oblafen.License;

public enum LicenseType
{
    None,
    Standard,
    Trial
}
