// Stand-in for the maker's web API (update check, download, result upload): a small HTTP server on 127.0.0.1.
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json;
using OcctCore.Models.VersionUpdate;

namespace WebApi;

/// <summary>
///     Answers the update check with the given version, the download with the given file and its skin bytes,
///     and a result upload with the address of its certificate, which then shows the uploaded result.
/// </summary>
public sealed class WebApiServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly int _port;
    private readonly OcctVersion _version;
    private readonly string _file;
    private readonly ConcurrentDictionary<string, byte[]> _certificates = new();

    public WebApiServer(int port, string version, string file)
    {
        _port = port;
        _version = new OcctVersion(version);
        _file = file;
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => Handle(context));
            }
        });
    }

    public void Dispose() => _listener.Close();

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var path = Uri.UnescapeDataString(request.Url!.AbsolutePath).Trim('/');
        var segments = path.Split('/');
        var (status, body) = (request.HttpMethod, segments) switch
        {
            ("GET", ["api", "occt", "latest", _, _]) or ("POST", ["api", "occt", "latest"]) => (200, LatestRelease()),
            ("GET", ["api", "occt", "download", ..]) when _file != null => (200, Download(segments)),
            ("POST", ["api", "occt", "results"]) => (200, Certificate(request)),
            ("GET", ["certificate", var id]) when _certificates.TryGetValue(id, out var result) => (200, result),
            _ => (404, Array.Empty<byte>())
        };
        Console.WriteLine($"{request.HttpMethod} /{path} {status}");
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    private byte[] LatestRelease()
    {
        var release = new OcctReleaseWithChangelog { Release = new OcctRelease { Version = _version } };
        return JsonSerializer.SerializeToUtf8Bytes(new OcctLatestReleaseWithChangelog
        {
            Stable = release,
            Testing = _version.Type == OcctReleaseType.Testing ? release : null
        });
    }

    /// <summary>
    ///     The file with the skin bytes the launcher reads appended: 0x0C 0xC7 0x0C 0xBA 0x3E, then the skin
    ///     number in 3 bytes, big-endian.
    /// </summary>
    private byte[] Download(string[] segments)
    {
        var skin = int.Parse(segments.Single(s => s.StartsWith("skin:"))["skin:".Length..]);
        byte[] skinBytes = [0x0C, 0xC7, 0x0C, 0xBA, 0x3E, (byte)(skin >> 16), (byte)(skin >> 8), (byte)skin];
        return [..File.ReadAllBytes(_file), ..skinBytes];
    }

    private byte[] Certificate(HttpListenerRequest request)
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var id = Guid.NewGuid().ToString("N");
        _certificates[id] = Encoding.UTF8.GetBytes(reader.ReadToEnd());
        return JsonSerializer.SerializeToUtf8Bytes(new { CertificateUrl = $"http://127.0.0.1:{_port}/certificate/{id}" });
    }
}
