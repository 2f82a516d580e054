using System.IO;

namespace OcctCore.Helpers;

public static class FileHelper
{
    /// <summary>
    ///     The last bytes of a file, or null when it is missing or shorter than asked.
    /// </summary>
    public static byte[] GetLastBytes(string path, int count)
    {
        if (!File.Exists(path)) return null;
        using var stream = File.OpenRead(path);
        if (stream.Length < count) return null;
        var bytes = new byte[count];
        stream.Seek(-count, SeekOrigin.End);
        stream.ReadExactly(bytes);
        return bytes;
    }
}
