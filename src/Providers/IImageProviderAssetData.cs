/*
 * The bytes of an image and their type.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider asset data </summary>
    public interface IImageProviderAssetData
    {
        /// <summary> Image bytes </summary>
        byte[] Bytes { get; }

        /// <summary> Mime type of the bytes </summary>
        string MimeType { get; }
    }
}
