/*
 * Keeps fixed string entries and bound object entries in two stores and refuses any key that
 * already exists in the other store. Bound objects are turned into text only when read. Reads
 * either merge both stores into a new dictionary or look up one key, checking the static store
 * first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;

namespace Oblafen.Metadata
{
    public class MetadataContainer
    {
        private Dictionary<string, string> StaticMetadata { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Values stay as objects here and are converted with ToString at each read, not when
        /// bound.
        /// </summary>
        private Dictionary<string, object> DynamicMetadata { get; set; } = new Dictionary<string, object>();

        public void AddMetadata(string key, string value)
        {
            // Re-adding an existing static key overwrites it, and only a clash with the dynamic
            // store throws.
            if (DynamicMetadata.ContainsKey(key))
            {
                throw new ArgumentException($"Cannot add static metadata for key '{key}' because a dynamic metadata entry with the same key already exists.");
            }
            StaticMetadata[key] = value;
        }
        public void BoundMetadata(string key, object value)
        {
            if (StaticMetadata.ContainsKey(key))
            {
                throw new ArgumentException($"Cannot add dynamic metadata for key '{key}' because a static metadata entry with the same key already exists.");
            }
            DynamicMetadata[key] = value;
        }
        public Dictionary<string, string> GetAllMetadata()
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StaticMetadata);
            foreach (var item in DynamicMetadata)
            {
                // A null bound value becomes the text "null" here, while TryGetMetadata returns an
                // empty string for it.
                result[item.Key] = item.Value?.ToString() ?? "null";
            }
            return result;
        }

        public bool TryGetMetadata (string key, [NotNullWhen(true)] out string value)
        {
            // Because the two stores never share a key, checking the static store first cannot
            // hide a dynamic entry.
            if (StaticMetadata.TryGetValue(key, out value))
                return true;

            if (DynamicMetadata.TryGetValue(key, out var result))
            {
                value = result?.ToString() ?? "";
                return true;
            }

            // Here value is still the null left by the failed static lookup.
            return false;
        }
    }
}
