/*
 * Drives the real PixabayImageProvider against the API stand-in started in-process. Each test
 * searches for text of its own, since MemoryCache.Default is process-wide.
 */
using AdaptiveImages.Core;
using AdaptiveImages.Pixabay.Stubs;
using AdaptiveImages.Providers;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace AdaptiveImages.Pixabay.Tests
{
    /// <summary> Runs the stand-in for the test class </summary>
    public sealed class ApiFixture : IDisposable
    {
        /// <summary> The started stand-in </summary>
        public WebApplication App { get; } = PixabayApi.Start("http://127.0.0.1:0", "test-key");

        /// <inheritdoc />
        public void Dispose() => App.StopAsync().Wait();
    }

    /// <summary> One test a job of the provider, with its error paths </summary>
    public class PixabayImageProviderTests(ApiFixture api) : IClassFixture<ApiFixture>
    {
        private static readonly byte[] CatBytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "cat.jpg"));
        private readonly string _site = api.App.Urls.First();
        private PixabayImageProvider Provider => new("test-key", _site + "/api/");

        [Fact]
        public void RefusesBlankKey()
        {
            // A whitespace-only key must count as missing.
            Assert.Throws<ArgumentNullException>(() => new PixabayImageProvider(" "));
        }

        [Fact]
        public void DescribesItself()
        {
            Assert.Equal(("pixabay", "Pixabay"), (Provider.Name, Provider.DisplayName));
            Assert.Equal(ImageProviderMetaDataProperty.Dimensions | ImageProviderMetaDataProperty.Url | ImageProviderMetaDataProperty.Keywords | ImageProviderMetaDataProperty.Copyright, Provider.MetadataProperties);
            Assert.Equal(["all", "horizontal", "vertical"], Provider.Options.Select(o => o.Id));
            Assert.All(Provider.Options, o => Assert.Equal(ImageProviderOptionCapability.Search, o.Capabilities));
        }

        [Fact]
        public async Task SearchesByTextAndOrientation()
        {
            var horizontal = Provider.Options.Where(o => o.Id == "horizontal");
            var first = await Provider.SearchAsync("cat pet", horizontal);

            Assert.Equivalent(new ImageProviderAsset
            {
                Id = "101",
                Name = "pixabay-101",
                Width = 60,
                Height = 40,
                Filesize = CatBytes.Length,
                Filename = "cat.jpg",
                Provider = "pixabay",
                Keywords = ["cat", "kitten", "pet"],
                Copyright = $"Pixabay: {_site}/photos/101/",
                Thumbnail = $"{_site}/images/cat.jpg"
            }, Assert.Single(first), strict: true);
            Assert.Empty(await Provider.SearchAsync(" "));

            // Emptying the returned list must not change the next identical search, even though
            // MemoryCache.Default is shared.
            first.Clear();
            Assert.Equal("101", Assert.Single(await Provider.SearchAsync("cat pet", horizontal)).Id);
            Assert.Empty(await Provider.SearchAsync("cat pet", horizontal, 2));
        }

        [Fact]
        public async Task GetsAssetById()
        {
            Assert.Equal("pixabay-102", (await Provider.GetAsync("102")).Name);
            await Assert.ThrowsAsync<KeyNotFoundException>(() => Provider.GetAsync("999"));
        }

        [Fact]
        public async Task GetsUrlById()
        {
            Assert.Equal($"{_site}/images/cat.jpg", await Provider.GetUrlAsync("101"));
            // An existing id without a usable URL must raise AdaptiveImagesException, unlike an
            // unknown id.
            await Assert.ThrowsAsync<AdaptiveImagesException>(() => Provider.GetUrlAsync("105"));
            await Assert.ThrowsAsync<KeyNotFoundException>(() => Provider.GetUrlAsync("999"));
        }

        [Fact]
        public async Task DownloadsBytes()
        {
            var data = await Provider.DownloadAsync("101");

            Assert.Equal(CatBytes, data.Bytes);
            Assert.Equal("image/jpeg", data.MimeType);
        }

        [Fact]
        public async Task RefusesUploadAndUpdate()
        {
            var asset = new ImageProviderAsset();

            await Assert.ThrowsAsync<NotSupportedException>(() => Provider.UploadAsync(asset, new ImageProviderAssetData()));
            await Assert.ThrowsAsync<NotSupportedException>(() => Provider.UpdateAsync(asset));
        }
    }
}
