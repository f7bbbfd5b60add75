/*
 * A settable image provider option.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider option </summary>
    public class ImageProviderOption : IImageProviderOption
    {
        /// <inheritdoc />
        public string Id { get; set; } = "";

        /// <inheritdoc />
        public string DisplayName { get; set; } = "";

        /// <inheritdoc />
        public ImageProviderOptionCapability Capabilities { get; set; }
    }
}
