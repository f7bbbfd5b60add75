/*
 * Stands in for the Pixabay search API for local runs and tests: it answers GET /api/ from
 * data/images.json and serves the image files of data/ under /images/ on its own address.
 */
using AdaptiveImages.Pixabay.Stubs;
using System.Text.Json;

PixabayApi.Start("http://127.0.0.1:5080", Environment.GetEnvironmentVariable("PIXABAY_API_KEY") ?? "").WaitForShutdown();

namespace AdaptiveImages.Pixabay.Stubs
{
    /// <summary> An entry of data/images.json; File is null for an image without a file </summary>
    public record Image(int Id, string Tags, int Width, int Height, string? File);

    /// <summary> Pixabay API stand-in </summary>
    public static class PixabayApi
    {
        /// <summary> Builds and starts the stand-in on the URL, taking only the given key </summary>
        public static WebApplication Start(string url, string apiKey)
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            var images = JsonSerializer.Deserialize<Image[]>(File.ReadAllText(Path.Combine(data, "images.json")), JsonSerializerOptions.Web)!;
            var app = WebApplication.Create();
            app.Urls.Add(url);

            app.MapGet("/api/", (HttpRequest request, string? key, string? q, string? orientation, int? id, int? page) =>
            {
                if (key != apiKey)
                {
                    return Results.BadRequest("[ERROR 400] Invalid or missing API key");
                }

                var site = $"{request.Scheme}://{request.Host}";
                var words = (q ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var hits = images
                    .Where(i => id is not null
                        ? i.Id == id
                        : words.All(w => i.Tags.Contains(w, StringComparison.OrdinalIgnoreCase)) && orientation switch
                        {
                            "horizontal" => i.Width > i.Height,
                            "vertical" => i.Height > i.Width,
                            _ => true
                        })
                    .Select(i =>
                    {
                        var imageUrl = i.File is null ? null : $"{site}/images/{i.File}";
                        return new
                        {
                            id = i.Id,
                            pageURL = $"{site}/photos/{i.Id}/",
                            tags = i.Tags,
                            previewURL = imageUrl,
                            imageURL = imageUrl,
                            imageWidth = i.Width,
                            imageHeight = i.Height,
                            imageSize = i.File is null ? 0 : new FileInfo(Path.Combine(data, i.File)).Length
                        };
                    })
                    .ToList();

                // 20 hits a page, as the API gives by default
                return Results.Json(new { total = hits.Count, totalHits = hits.Count, hits = hits.Skip(((page ?? 1) - 1) * 20).Take(20) });
            });
            app.MapGet("/images/{file}", (string file) => Results.File(Path.Combine(data, Path.GetFileName(file)), "image/jpeg"));
            app.Start();
            return app;
        }
    }
}
