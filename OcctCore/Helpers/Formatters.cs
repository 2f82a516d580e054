using System.Globalization;

namespace OcctCore.Helpers;

public static class Formatters
{
    /// <summary>
    ///     Memory in MB.
    /// </summary>
    public static string MemoryUsageFormatter(int memoryUsed) => $"{memoryUsed} MB";

    public static string UsageFormatter(double usage) => $"{usage.ToString("0.##", CultureInfo.InvariantCulture)} %";

    /// <summary>
    ///     Hours (as many as there are), minutes and seconds.
    /// </summary>
    public static string TimeFormatter(TimeSpan time) =>
        $"{(int)time.TotalHours:00}:{time.Minutes:00}:{time.Seconds:00}";
}
