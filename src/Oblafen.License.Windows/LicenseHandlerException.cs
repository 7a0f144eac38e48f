/*
 * Exception thrown when the license server answers with a non-success status, keeping that HTTP
 * status code for callers.
 */
using System.Net;
using Oblafen.License;

namespace Oblafen.License.Windows;

public class LicenseHandlerException : Exception
{
    public HttpStatusCode HttpResponseCode
    {
        get;
    }

    /// <summary>
    /// The message built by GetLicense has the form "404 NotFound".
    /// </summary>
    public LicenseHandlerException(string message, HttpStatusCode httpResponseCode) : base(message)
    {
        HttpResponseCode = httpResponseCode;
    }
}
