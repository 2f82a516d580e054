/*
 * Describes the CPUs: TJunction, maximum TDP and frequency for the whole set, plus a list of
 * chips, each with temperature, voltage, power, usage and core clock sensors and its logical
 * cores, which each carry a usage sensor and a core type.
 */
using System.Collections.Generic;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Models.SysInfo.Cpu;

namespace OcctCore.Interfaces.Models.SysInfo.Cpu;

public interface ICpuInfos
{
    List<ICpuChip> CpuChips { get; }
    double TJunction { get; }
    double MaxTdp { get; }
    double Frequency { get; }
}

public interface ICpuChip
{
    int Id { get; }
    string Name { get; }
    List<ISensor> TemperatureSensors { get; }
    List<ISensor> VCoreSensors { get; }
    List<ISensor> PowerSensors { get; }
    ISensor UsageSensor { get; }
    List<ISensor> CoreFrequencySensors { get; }
    List<ICpuLogicalCore> LogicalCores { get; }
}

public interface ICpuLogicalCore
{
    ISensor UsageSensor { get; }
    CpuCoreType CoreType { get; }
}
