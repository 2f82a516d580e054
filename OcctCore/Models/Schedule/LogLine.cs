using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Models.Tests;

namespace OcctCore.Models.Schedule;

/// <summary>
///     A line of a schedule execution's log.
/// </summary>
public class LogLine : ILogLine
{
    /// <summary>
    ///     Time since the schedule started.
    /// </summary>
    public TimeSpan Time { get; init; }

    public TestLogLineType Type { get; init; }
    public string LineStr { get; init; }

    /// <summary>
    ///     The translated test name, empty for the schedule's own lines.
    /// </summary>
    public string TestNameStr { get; init; } = string.Empty;

    public string CondensedLineStr { get; init; }

    public override string ToString() =>
        string.IsNullOrEmpty(TestNameStr)
            ? $"{Formatters.TimeFormatter(Time)} {LineStr}"
            : $"{Formatters.TimeFormatter(Time)} {TestNameStr} - {LineStr}";
}
