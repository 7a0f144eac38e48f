/*
 * Chainable wrappers that call AddMetadata or BoundMetadata and return the same container, so any
 * key-clash exception passes straight through to the caller.
 */
namespace Oblafen.Metadata
{
    public static class MetadataFluentExtensions
    {
        public static MetadataContainer WithBoundMetadata( this MetadataContainer container, string key, object value)
        {
            container.BoundMetadata(key, value);
            return container;
        }
        public static MetadataContainer WithMetadata(this MetadataContainer container, string key, string value)
        {
            container.AddMetadata(key, value);
            return container;
        }
    }
}
