/*
 * License exception with a fixed message for a license server timeout.
 */
namespace Oblafen.Applications.License
{
    public class LicenseTimeoutException : LicenseException
    {
        public LicenseTimeoutException() : base("Connecting to license server timeout.")
        {
        }
    }
}
