/*
 * The root of the system description, grouping the CPU, memory and GPU information.
 */
using OcctCore.Interfaces.Models.SysInfo.Cpu;
using OcctCore.Interfaces.Models.SysInfo.Gpu;
using OcctCore.Interfaces.Models.SysInfo.Memory;

namespace OcctCore.Interfaces.Models.SysInfo;

public interface ISysInfo
{
    ICpuInfos CpuInfos { get; }
    IMemoryInfos MemoryInfos { get; }
    IGpuInfos GpuInfos { get; }
}
