/*
 * A source of images that describes itself and can search, look up, download, upload and update
 * them.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Image provider </summary>
    public interface IImageProvider
    {
        /// <summary> Name that keys the provider </summary>
        string Name { get; }

        /// <summary> Name shown to people </summary>
        string DisplayName { get; }

        /// <summary> Metadata that the provider's assets carry </summary>
        ImageProviderMetaDataProperty MetadataProperties { get; }

        /// <summary> Options the provider takes </summary>
        IList<IImageProviderOption> Options { get; }

        /// <summary> Full-size URL of an image </summary>
        Task<string> GetUrlAsync(string id);

        /// <summary> Bytes of an image </summary>
        Task<IImageProviderAssetData> DownloadAsync(string id);

        /// <summary> Asset of an image </summary>
        Task<IImageProviderAsset> GetAsync(string id);

        /// <summary> Assets that match the criteria </summary>
        Task<IList<IImageProviderAsset>> SearchAsync(string criteria, IEnumerable<IImageProviderOption>? options = null, int? searchResultPage = null);

        /// <summary> Stores changed metadata </summary>
        Task<IImageProviderAsset> UpdateAsync(IImageProviderAsset metadata, IEnumerable<IImageProviderOption>? options = null);

        /// <summary> Stores a new image </summary>
        Task<IImageProviderAsset> UploadAsync(IImageProviderAsset metadata, IImageProviderAssetData payload, IEnumerable<IImageProviderOption>? options = null);
    }
}
