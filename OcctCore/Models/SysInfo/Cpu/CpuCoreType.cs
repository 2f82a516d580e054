/*
 * Kinds of logical core; Standard is used when a core is in neither hybrid core list.
 */
namespace OcctCore.Models.SysInfo.Cpu;

public enum CpuCoreType
{
    Standard,
    Performance,
    Efficiency
}
