/*
 * Two class-level attributes attach key/value metadata to a type. One carries a fixed string. The
 * other names a property whose current value is read by reflection at runtime. Both may be applied
 * several times per class.
 */
using System;

namespace Oblafen.Metadata
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MetadataAttribute : Attribute
    {
        public MetadataAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }
        public string Key { get; }
        public string Value { get; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PropertyMetadataAttribute : Attribute
    {
        /// <summary>
        /// The name is matched against public properties, and a name that matches none is skipped
        /// silently.
        /// </summary>
        public PropertyMetadataAttribute(string key, string nameOfProperty)
        {
            Key = key;
            NameOfProperty = nameOfProperty;
        }
        public string Key { get; }
        public string NameOfProperty { get; }
    }
}
