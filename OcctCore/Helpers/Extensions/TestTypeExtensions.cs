/*
 * Extension methods on TestType: one tells stability tests from the two benchmark types, and one
 * maps each test type to its "Section|||Key" translation key.
 */
using OcctCore.Models.Tests;

namespace OcctCore.Helpers.Extensions;

public static class TestTypeExtensions
{
    /// <summary>
    ///     Stability tests, as opposed to benchmarks.
    /// </summary>
    public static bool IsStability(this TestType testType) =>
        testType is not (TestType.OCCT_LINPACK or TestType.RAM);

    /// <summary>
    /// Several types share one key; for example CPU_SSE, CPU_AVX, CPU_AVX2 and OCCT_CPU_LINPACK all
    /// give "TestNames|||Cpu". Any type not listed throws ArgumentOutOfRangeException, so each new
    /// TestType needs a case here.
    /// </summary>
    public static string GetTranslatorKey(this TestType testType) =>
        testType switch
        {
            TestType.CPU_SSE or TestType.CPU_AVX or TestType.CPU_AVX2 or TestType.OCCT_CPU_LINPACK => "TestNames|||Cpu",
            TestType.OCCT_LINPACK => "TestNames|||CpuBenchmark",
            TestType.RAM => "TestNames|||LatencyBenchmark",
            TestType.OCCT_GPU3D or TestType.GPU_3D => "TestNames|||3dStandard",
            TestType.GPU_FURMARK => "TestNames|||3dAdaptive",
            TestType.GPU_CUDA => "TestNames|||GpuCompute",
            TestType.OCCT_VRAM or TestType.GPU_MEMORY => "TestNames|||Vram",
            TestType.OCCT_COMBINED or TestType.POWER_SUPPLY => "TestNames|||Combined",
            TestType.DRIVE or TestType.DRIVE_PATTERN => "TestNames|||Drive",
            _ => throw new ArgumentOutOfRangeException(nameof(testType), testType, null)
        };
}
