/*
 * Wraps the Pixabay JSON API as an image provider that can search, look up and download photos but
 * refuses upload and update. Every call builds a short-lived HttpClient for the API base address
 * and sends a relative query that carries the key. Lookups by id and searches both turn each hit
 * into an asset through CreateProviderAsset. DownloadAsync first resolves the full-size URL
 * through GetUrlAsync and then fetches its bytes. Search results are held in the process-wide
 * MemoryCache, keyed by provider name, query text, orientation and page.
 */
using AdaptiveImages.Core;
using AdaptiveImages.Providers;
using System.Net.Http.Json;
using System.Runtime.Caching;
using System.Text.Json;

namespace AdaptiveImages.Pixabay
{
    /// <summary> Pixabay image provider </summary>
    public class PixabayImageProvider : IImageProvider
    {
        /// <summary>
        /// Sent as the key query parameter on every request; the constructor requires it to be
        /// non-empty and not only whitespace.
        /// </summary>
        private readonly string _apiKey;

        /// <summary> API base address; null means https://pixabay.com/api/ </summary>
        private readonly string? _apiBaseAddress;

        // API docs:
        // https://pixabay.com/service/about/api/

        public PixabayImageProvider(string apiKey, string? apiBaseAddress = null)
        {
            // Keys made only of whitespace are rejected too, even though the exception type names
            // null.
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                throw new ArgumentNullException(nameof(apiKey), "API key not specified");
            }

            _apiKey = apiKey;
            _apiBaseAddress = apiBaseAddress;
        }

        /// <inheritdoc />
        public string Name => "pixabay";

        /// <inheritdoc />
        public string DisplayName => "Pixabay";

        /// <inheritdoc />
        public ImageProviderMetaDataProperty MetadataProperties
            => ImageProviderMetaDataProperty.Dimensions |
                ImageProviderMetaDataProperty.Url |
                ImageProviderMetaDataProperty.Keywords |
                ImageProviderMetaDataProperty.Copyright;

        /// <inheritdoc />
        public IList<IImageProviderOption> Options => new ImageProviderOption[]
        {
            new ImageProviderOption
            {
                // SearchAsync sends these ids unchanged as the orientation query parameter, and
                // the array is rebuilt each time Options is read.
                Id = "all",
                DisplayName = "Any proportions",
                Capabilities = ImageProviderOptionCapability.Search
            },
            new ImageProviderOption
            {
                Id = "horizontal",
                DisplayName = "Landscape",
                Capabilities = ImageProviderOptionCapability.Search
            },
            new ImageProviderOption
            {
                Id = "vertical",
                DisplayName = "Portrait",
                Capabilities = ImageProviderOptionCapability.Search
            }
        };


        /// <inheritdoc />
        public virtual async Task<string> GetUrlAsync(string id)
        {
            using (var client = CreateClient())
            {
                // The id goes into the query string exactly as given.
                var response = await client.GetStringAsync($"?key={_apiKey}&id={id}");
                var root = JsonDocument.Parse(response).RootElement;

                // Any hit count other than exactly one, zero included, is treated as an unknown
                // id.
                if (root.GetProperty("totalHits").GetInt32() != 1)
                    throw new KeyNotFoundException($"Image ID '{id}' not found in provider '{Name}'");

                var result = root.GetProperty("hits").EnumerateArray().First();
                // GetProperty throws if imageURL is absent, while a JSON null gives null and is
                // caught by the check below.
                var imageUrl = result.GetProperty("imageURL").GetString();

                if (imageUrl is null)
                    throw new AdaptiveImagesException("Unable to retrieve image URL");

                return imageUrl;
            }
        }


        /// <inheritdoc />
        public async Task<IImageProviderAssetData> DownloadAsync(string id)
        {
            using (var client = CreateClient())
            {
                // GetUrlAsync opens its own client, so this one only downloads the bytes; the URL
                // is absolute, so the base address plays no part.
                var url = await GetUrlAsync(id);
                var response = await client.GetAsync(url);
                var bytes = await response.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync();

                return new ImageProviderAssetData
                {
                    Bytes = bytes,
                    MimeType = response.Content.Headers.ContentType?.MediaType ?? "image/jpeg"
                };
            }
        }


        /// <inheritdoc />
        public async Task<IImageProviderAsset> GetAsync(string id)
        {
            using (var client = CreateClient())
            {
                // This is the same lookup as GetUrlAsync, but the whole hit becomes an asset
                // rather than just its image URL.
                var response = await client.GetStringAsync($"?key={_apiKey}&id={id}");
                var root = JsonDocument.Parse(response).RootElement;

                if (root.GetProperty("totalHits").GetInt32() != 1)
                    throw new KeyNotFoundException("Invalid image ID");

                var image = root.GetProperty("hits").EnumerateArray().First();

                return CreateProviderAsset(image);
            }
        }


        /// <summary>
        /// The hit arrives as dynamic, so each GetProperty call binds at run time against a
        /// JsonElement and throws if the property is missing. For id 12345 the asset gets Id
        /// "12345" and Name "pixabay-12345", and Filename is the last path segment of imageURL.
        /// </summary>
        private IImageProviderAsset CreateProviderAsset(dynamic image)
        {
            return new ImageProviderAsset()
            {
                Id = $"{image.GetProperty("id")}",
                Name = $"pixabay-{image.GetProperty("id")}",
                Width = image.GetProperty("imageWidth").GetInt32(),
                Height = image.GetProperty("imageHeight").GetInt32(),
                Filesize = image.GetProperty("imageSize").GetInt64(),
                Filename = Path.GetFileName((string)image.GetProperty("imageURL").GetString()),
                Provider = Name,
                Keywords = SplitTags(image.GetProperty("tags").GetString()),
                Copyright = $"Pixabay: {image.GetProperty("pageURL")}",
                Thumbnail = image.GetProperty("previewURL").GetString()
            };
        }

        /// <summary>
        /// Splits on commas and trims each piece, so "cat, kitten , pet" becomes "cat", "kitten",
        /// "pet". A null or empty tags value yields a single empty string.
        /// </summary>
        private IEnumerable<string> SplitTags(dynamic commaSeparatedString)
        {
            return (commaSeparatedString as string ?? "")
                .Split(',')
                .Select(s => s.Trim());
        }


        /// <inheritdoc />
        public async Task<IList<IImageProviderAsset>> SearchAsync(string criteria, IEnumerable<IImageProviderOption>? options = null, int? searchResultPage = null)
        {
            // Blank criteria return an empty list with no request and no cache lookup.
            if (string.IsNullOrWhiteSpace(criteria))
            {
                return Array.Empty<IImageProviderAsset>();
            }

            // Only the last option passed is used as the orientation.
            var orientation = options?.LastOrDefault();
            // For criteria "cats" with the horizontal option the key is "pixabay-cats-horizontal";
            // with no options it is "pixabay-cats"; page 2 adds "-2".
            var cacheKey = $"{Name}-{criteria}{(orientation is not null ? $"-{orientation.Id}" : "")}{(searchResultPage is not null ? $"-{searchResultPage}" : "")}";

            if (MemoryCache.Default.Get(cacheKey) is IList<IImageProviderAsset> cached)
            {
                // A copy is returned so that callers who change their list leave the cached one
                // intact.
                return cached.ToList();
            }

            using (var client = CreateClient())
            {
                // The criteria are URL-encoded so that spaces and symbols reach the API as a
                // single q value.
                var request = $"?key={_apiKey}&q={System.Web.HttpUtility.UrlEncode(criteria)}";

                if (orientation is not null)
                {
                    request += $"&orientation={orientation.Id}";
                }

                if (searchResultPage is not null)
                {
                    request += $"&page={searchResultPage}";
                }

                var response = await client.GetStringAsync(request);
                var root = JsonDocument.Parse(response).RootElement;
                var images = root.GetProperty("hits").EnumerateArray();

                var assets = new List<IImageProviderAsset>();

                foreach (var image in images)
                {
                    assets.Add(CreateProviderAsset(image));
                }

                // A copy is cached, so that this caller's list is not the cached one either. The
                // entry expires 24 hours from now in absolute time; if another call stored the
                // same key first, Add keeps that earlier entry.
                MemoryCache.Default.Add(cacheKey, assets.ToList(), DateTime.Now.AddHours(24));

                return assets;
            }
        }


        /// <inheritdoc />
        public Task<IImageProviderAsset> UpdateAsync(IImageProviderAsset metadata, IEnumerable<IImageProviderOption>? options = null)
        {
            throw new NotSupportedException($"Not supported by image provider '{Name}'");
        }

        /// <inheritdoc />
        public Task<IImageProviderAsset> UploadAsync(IImageProviderAsset metadata, IImageProviderAssetData payload, IEnumerable<IImageProviderOption>? options = null)
        {
            throw new NotSupportedException($"Not supported by image provider '{Name}'");
        }



        /// <summary>
        /// Each call returns a new client that the caller disposes, and relative requests such as
        /// "?key=..." resolve against the API base.
        /// </summary>
        private HttpClient CreateClient()
        {
            return new HttpClient
            {
                BaseAddress = new Uri(_apiBaseAddress ?? "https://pixabay.com/api/")
            };
        }
    }
}
