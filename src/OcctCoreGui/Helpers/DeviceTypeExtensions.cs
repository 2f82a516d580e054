/*
 * Maps each device category to the icon kind shown for it; a value outside the listed cases, such
 * as an undefined enum cast, throws ArgumentOutOfRangeException.
 */
using System;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.Helpers;

public static class DeviceTypeExtensions
{
    /// <summary>
    /// Each category maps to the icon of the same name.
    /// </summary>
    public static OcctIconKind GetOcctIconKind(this DeviceType deviceType) =>
        deviceType switch
        {
            DeviceType.Cpu => OcctIconKind.Cpu,
            DeviceType.Gpu => OcctIconKind.Gpu,
            DeviceType.Motherboard => OcctIconKind.Motherboard,
            DeviceType.Storage => OcctIconKind.Storage,
            DeviceType.Memory => OcctIconKind.Memory,
            DeviceType.Other => OcctIconKind.Other,
            DeviceType.System => OcctIconKind.System,
            _ => throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null)
        };
}
