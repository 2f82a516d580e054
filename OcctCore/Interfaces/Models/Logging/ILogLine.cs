/*
 * One log line: its time, line type, and full, test-name and condensed texts.
 */
using OcctCore.Models.Tests;

namespace OcctCore.Interfaces.Models.Logging;

public interface ILogLine
{
    TimeSpan Time { get; }
    TestLogLineType Type { get; }
    string LineStr { get; }
    string TestNameStr { get; }
    string CondensedLineStr { get; }
}
