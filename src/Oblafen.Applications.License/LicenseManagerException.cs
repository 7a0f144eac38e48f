/*
 * License exception subtype that passes its message straight through.
 */
namespace Oblafen.Applications.License
{
    public class LicenseManagerException : LicenseException
    {
        public LicenseManagerException(string message) : base(message)
        {
        }
    }
}
