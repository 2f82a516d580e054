/*
 * Two plain enums: the kinds of sensor reading, and the units a reading can be shown in.
 */
namespace OcctCore.Models.Monitoring;

public enum SensorClass
{
    Clock,
    Current,
    Fan,
    Level,
    Loads,
    Power,
    Temperature,
    Voltage,
    Usage,
    Data,
    Throughput
}

public enum UnitOfMeasurement
{
    None,
    Percentage,
    Celsius,
    MHz,
    Watt,
    Volt,
    Ampere,
    Rpm,
    MB
}
