using OcctCore.Models.Tests;

namespace OcctCore.Interfaces.Models.Tests;

/// <summary>
///     A stress engine: runs one period's workload.
/// </summary>
public interface ITestEngine
{
    /// <summary>
    ///     Runs the workload on the given number of threads until the token is cancelled, counting cycles into the
    ///     result (null for tests without one) and reporting each error found.
    /// </summary>
    Task RunAsync(TestResult result, int threadCount, Action<string> reportError, CancellationToken token);
}
