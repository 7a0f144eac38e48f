namespace Oblafen.Metadata
{
    /// <summary>
    /// Both methods change the container in place and return the same instance, so calls can be
    /// chained.
    /// </summary>
    public static class MetadataFluentExtensions
    {
        public static MetadataContainer WithBoundMetadata( this MetadataContainer obj, string key, object value)
        {
            obj.BoundMetadata(key, value);
            return obj;
        }
        public static MetadataContainer WithMetadata(this MetadataContainer obj, string key, string value)
        {
            obj.AddMetadata(key, value);
            return obj;
        }
    }
}
