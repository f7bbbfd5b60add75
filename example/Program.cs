/*
 * The host's part: creates the provider with the key from PIXABAY_API_KEY and the base address from
 * PIXABAY_API_URL, then runs each job once for the search text and option id given as arguments.
 */
using AdaptiveImages.Pixabay;

try
{
    var provider = new PixabayImageProvider(Environment.GetEnvironmentVariable("PIXABAY_API_KEY")!, Environment.GetEnvironmentVariable("PIXABAY_API_URL"));
    Console.WriteLine($"{provider.Name} ({provider.DisplayName}), metadata: {provider.MetadataProperties}");
    foreach (var option in provider.Options)
    {
        Console.WriteLine($"option {option.Id}: {option.DisplayName} ({option.Capabilities})");
    }

    var hits = await provider.SearchAsync(args.ElementAtOrDefault(0) ?? "", provider.Options.Where(o => o.Id == args.ElementAtOrDefault(1)));
    foreach (var hit in hits)
    {
        Console.WriteLine($"{hit.Id}: {hit.Width}x{hit.Height}, {hit.Filesize} bytes, [{string.Join(", ", hit.Keywords)}], {hit.Copyright}");
    }

    if (hits.Count == 0)
    {
        Console.WriteLine("No hits");
        return;
    }

    var asset = await provider.GetAsync(hits[0].Id);
    Console.WriteLine($"asset {asset.Name}: {asset.Filename}, thumbnail {asset.Thumbnail}");
    Console.WriteLine($"url {await provider.GetUrlAsync(asset.Id)}");
    var data = await provider.DownloadAsync(asset.Id);
    File.WriteAllBytes(asset.Filename!, data.Bytes);
    Console.WriteLine($"downloaded {data.Bytes.Length} bytes, {data.MimeType}, to {asset.Filename}");
}
catch (Exception e)
{
    Console.WriteLine($"{e.GetType().Name}: {e.Message}");
}
