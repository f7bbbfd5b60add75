/*
 * A settable image provider asset.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider asset </summary>
    public class ImageProviderAsset : IImageProviderAsset
    {
        /// <inheritdoc />
        public string Id { get; set; } = "";

        /// <inheritdoc />
        public string Name { get; set; } = "";

        /// <inheritdoc />
        public string Provider { get; set; } = "";

        /// <inheritdoc />
        public string? Filename { get; set; }

        /// <inheritdoc />
        public string? Copyright { get; set; }

        /// <inheritdoc />
        public string? Thumbnail { get; set; }

        /// <inheritdoc />
        public int Width { get; set; }

        /// <inheritdoc />
        public int Height { get; set; }

        /// <inheritdoc />
        public long Filesize { get; set; }

        /// <inheritdoc />
        public IEnumerable<string> Keywords { get; set; } = [];
    }
}
