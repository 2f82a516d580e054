/*
 * Describes the GPUs as a list of chips, each with an id, a name, its total memory and lists of
 * temperature, voltage, power, usage, clock and memory-usage sensors.
 */
using System.Collections.Generic;
using OcctCore.Interfaces.Models.Monitoring;

namespace OcctCore.Interfaces.Models.SysInfo.Gpu;

public interface IGpuInfos
{
    List<IGpuChip> GpuChipSysInfos { get; }
}

public interface IGpuChip
{
    int Id { get; }
    string Name { get; }
    double TotalMemory { get; }
    List<ISensor> CoreTemperatureSensors { get; }
    List<ISensor> CoreVoltageSensors { get; }
    List<ISensor> PowerSensors { get; }
    List<ISensor> UsageSensors { get; }
    List<ISensor> CoreFrequencySensors { get; }
    List<ISensor> MemoryUsageSensors { get; }
}
