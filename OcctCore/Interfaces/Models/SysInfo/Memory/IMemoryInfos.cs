/*
 * Describes the memory: its size plus its temperature, load and physical-used sensors.
 */
using OcctCore.Interfaces.Models.Monitoring;

namespace OcctCore.Interfaces.Models.SysInfo.Memory;

public interface IMemoryInfos
{
    double Size { get; }
    ISensor MemoryTemperatureSensor { get; }
    ISensor MemoryLoadSensor { get; }
    ISensor PhysicalMemoryUsedSensor { get; }
}
