using System.Management;
using System.ComponentModel;
using System.Linq;

namespace Oblafen.License.Windows;

public static class ManagementHelper
{
    /// <summary>
    /// Method <c>GetProperty</c> returns a specific property from a ManagementObject.
    /// </summary>
    /// <param name="query">A query in string format, that returns a valid ManagementObject.</param>
    /// <returns>
    /// A <see cref="string"/> containing the value of the given property.
    /// </returns>
    public static string GetProperty(string query)
    {
        // Disposing the result collection releases the underlying WMI objects.
        using (var queryCollection = new ManagementObjectSearcher(query).Get())
        {
            var item = queryCollection.Cast<ManagementObject>().FirstOrDefault();

            var items = item?.Properties.Cast<PropertyData>();

            if (item != null)
            {
                // Only the first property of the first row is returned, so each query must select
                // exactly one property; a null property value yields an empty string or throws,
                // depending on where it is null.
                return items?.FirstOrDefault()?.Value.ToString() ?? string.Empty;
            }
        }
        // An empty result set yields an empty string, so missing hardware compares as empty rather
        // than failing.
        return string.Empty;
    }
}
