/*
 * Result type for the latency and bandwidth benchmark; it holds only the shared cycle count.
 */
namespace OcctCore.Models.Tests.LatencyBandwidthBench;

public class LatencyBandwidthBenchmarkTestResult : TestResult
{
}
