/*
 * Builds a dictionary from the attributes on an object's runtime type. It adds fixed values first,
 * then the current values of the named properties, turning null into "null".
 */
using System.Collections.Generic;
using System.Reflection;

namespace Oblafen.Metadata
{
    public static class MetadataExtensions
    {
        public static Dictionary<string, string> GetAllMetadata(this object obj)
        {
            var metadata = new Dictionary<string, string>();
            var type = obj.GetType();

            foreach (var attr in type.GetCustomAttributes<MetadataAttribute>())
                metadata.Add(attr.Key, attr.Value);

            foreach (var attr in type.GetCustomAttributes<PropertyMetadataAttribute>())
            {
                var prop = type.GetProperty(attr.NameOfProperty);
                // A name with no matching public property is left out silently.
                if (prop != null)
                    metadata.Add(attr.Key, prop.GetValue(obj)?.ToString() ?? "null");
            }

            return metadata;
        }
    }
}
