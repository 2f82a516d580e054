/*
 * Lists every kind of test; the underlying int of each member follows its declaration order.
 */
namespace OcctCore.Models.Tests;

public enum TestType
{
    OCCT_LINPACK,
    OCCT_CPU_LINPACK,
    CPU_SSE,
    CPU_AVX,
    CPU_AVX2,
    RAM,
    OCCT_GPU3D,
    GPU_3D,
    GPU_CUDA,
    GPU_FURMARK,
    OCCT_VRAM,
    GPU_MEMORY,
    OCCT_COMBINED,
    POWER_SUPPLY,
    DRIVE,
    DRIVE_PATTERN
}
