/*
 * An option that an image provider offers, such as an orientation to search for.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider option </summary>
    public interface IImageProviderOption
    {
        /// <summary> Value the provider sends </summary>
        string Id { get; }

        /// <summary> Name shown to people </summary>
        string DisplayName { get; }

        /// <summary> Jobs the option applies to </summary>
        ImageProviderOptionCapability Capabilities { get; }
    }
}
