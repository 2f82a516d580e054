/*
 * Picks the icon for each test type by the hardware it stresses, throwing
 * ArgumentOutOfRangeException for unlisted values.
 */
using System;
using OcctCore.Models.Tests;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.Helpers;

public static class TestTypeExtensions
{
    public static OcctIconKind GetOcctIconKind(this TestType testType)
    {
        // Several tests share an icon: the CPU_SSE, CPU_AVX, CPU_AVX2 and OCCT_CPU_LINPACK
        // variants all map to Cpu. OCCT_LINPACK maps to System, OCCT_VRAM to Memory and GPU_MEMORY
        // to Magnifier.
        return testType switch
        {
            TestType.OCCT_LINPACK => OcctIconKind.System,
            TestType.OCCT_CPU_LINPACK => OcctIconKind.Cpu,
            TestType.CPU_SSE => OcctIconKind.Cpu,
            TestType.RAM => OcctIconKind.Memory,
            TestType.OCCT_GPU3D => OcctIconKind.Gpu,
            TestType.GPU_3D => OcctIconKind.Gpu,
            TestType.GPU_CUDA => OcctIconKind.Gpu,
            TestType.POWER_SUPPLY => OcctIconKind.PowerSupply,
            TestType.DRIVE => OcctIconKind.Storage,
            TestType.GPU_MEMORY => OcctIconKind.Magnifier,
            TestType.OCCT_COMBINED => OcctIconKind.Combined,
            TestType.CPU_AVX => OcctIconKind.Cpu,
            TestType.CPU_AVX2 => OcctIconKind.Cpu,
            TestType.GPU_FURMARK => OcctIconKind.Gpu,
            TestType.OCCT_VRAM => OcctIconKind.Memory,
            TestType.DRIVE_PATTERN => OcctIconKind.Storage,
            _ => throw new ArgumentOutOfRangeException(nameof(testType), testType, null)
        };
    }
}
