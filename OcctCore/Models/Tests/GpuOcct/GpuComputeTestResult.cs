/*
 * Result type for a GPU compute test; it holds only the shared cycle count.
 */
namespace OcctCore.Models.Tests.GpuOcct;

public class GpuComputeTestResult : TestResult
{
}
