/*
 * Base exception for license errors, carrying only a message.
 */
using System;

namespace Oblafen.Applications.License
{
    public class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }
    }
}
