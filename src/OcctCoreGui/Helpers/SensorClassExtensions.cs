/*
 * Maps each sensor class to the Material icon shown beside its readings; any unlisted value throws
 * ArgumentOutOfRangeException.
 */
using System;
using Material.Icons;
using OcctCore.Models.Monitoring;

namespace OcctCoreGui.Helpers;

public static class SensorClassExtensions
{
    /// <summary>
    /// For example, Temperature maps to Thermometer, while Voltage maps to LightningBolt and
    /// Current maps to Flash.
    /// </summary>
    public static MaterialIconKind GetIconKind(this SensorClass sensorClass) =>
        sensorClass switch
        {
            SensorClass.Clock => MaterialIconKind.ClockOutline,
            SensorClass.Current => MaterialIconKind.Flash,
            SensorClass.Fan => MaterialIconKind.Fan,
            SensorClass.Level => MaterialIconKind.WaterPercent,
            SensorClass.Loads => MaterialIconKind.Brain,
            SensorClass.Power => MaterialIconKind.Fire,
            SensorClass.Temperature => MaterialIconKind.Thermometer,
            SensorClass.Voltage => MaterialIconKind.LightningBolt,
            _ => throw new ArgumentOutOfRangeException(nameof(sensorClass), sensorClass, null)
        };
}
