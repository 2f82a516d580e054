/*
 * Hardware device categories, each with its own enabled state in the settings, and the two
 * supported operating systems.
 */
namespace OcctCore.Models.SysInfo;

public enum DeviceType
{
    Cpu,
    Gpu,
    Motherboard,
    Storage,
    Memory,
    Other,
    System,
    Cpu_Gpu,
    Accelerator
}

public enum OperatingSystemEnum
{
    Windows,
    Linux
}
