/*
 * Streams an HTTP GET body into a caller's stream in 81920-byte chunks, reporting progress as a
 * percentage.
 */
using System.IO;
using System.Net.Http;

namespace OcctCore.Helpers;

public static class HttpClientExtensions
{
    /// <summary>
    ///     Downloads into the stream, reporting the percentage done when the length is known.
    /// </summary>
    public static async Task DownloadDataAsync(this HttpClient client, string url, Stream destination,
        IProgress<float> progress, CancellationToken cancellationToken)
    {
        // ResponseHeadersRead returns once the headers arrive, so the body is streamed instead of
        // buffered, and a non-success status throws before anything is written.
        using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        response.EnsureSuccessStatusCode();
        var length = response.Content.Headers.ContentLength;
        await using var source = await response.Content.ReadAsStreamAsync(cancellationToken);
        var buffer = new byte[81920];
        long total = 0;
        int read;
        while ((read = await source.ReadAsync(buffer, cancellationToken)) > 0)
        {
            await destination.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
            total += read;
            // With a missing or zero Content-Length nothing is reported; for example 40960 of
            // 81920 bytes reports 50.
            if (length > 0) progress?.Report(total * 100f / length.Value);
        }
    }
}
