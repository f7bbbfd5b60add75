/*
 * The kinds of metadata that a provider's assets carry.
 */
namespace AdaptiveImages.Providers
{
    /// <summary> Metadata an image provider fills </summary>
    [Flags]
    public enum ImageProviderMetaDataProperty
    {
        /// <summary> Width and height </summary>
        Dimensions = 1,

        /// <summary> Image URL </summary>
        Url = 2,

        /// <summary> Keywords </summary>
        Keywords = 4,

        /// <summary> Copyright </summary>
        Copyright = 8
    }
}
