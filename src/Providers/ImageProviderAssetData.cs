/*
 * Settable image bytes and their type.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider asset data </summary>
    public class ImageProviderAssetData : IImageProviderAssetData
    {
        /// <inheritdoc />
        public byte[] Bytes { get; set; } = [];

        /// <inheritdoc />
        public string MimeType { get; set; } = "";
    }
}
