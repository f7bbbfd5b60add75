/*
 * The jobs that an image provider option applies to.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> What an option applies to </summary>
    public enum ImageProviderOptionCapability
    {
        /// <summary> Searching </summary>
        Search = 1
    }
}
