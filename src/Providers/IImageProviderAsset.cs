/*
 * An image as a provider describes it.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider asset </summary>
    public interface IImageProviderAsset
    {
        /// <summary> Id within the provider </summary>
        string Id { get; }

        /// <summary> Name of the asset </summary>
        string Name { get; }

        /// <summary> Name of the provider </summary>
        string Provider { get; }

        /// <summary> File name of the image </summary>
        string? Filename { get; }

        /// <summary> Copyright notice </summary>
        string? Copyright { get; }

        /// <summary> Preview URL </summary>
        string? Thumbnail { get; }

        /// <summary> Width in pixels </summary>
        int Width { get; }

        /// <summary> Height in pixels </summary>
        int Height { get; }

        /// <summary> Size in bytes </summary>
        long Filesize { get; }

        /// <summary> Keywords </summary>
        IEnumerable<string> Keywords { get; }
    }
}
