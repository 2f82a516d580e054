/*
 * Result type for a combined test; it adds nothing to the shared cycle count.
 */
namespace OcctCore.Models.Tests.Combined;

public class CombinedTestResult : TestResult
{
}
