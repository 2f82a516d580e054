/*
 * A monitored sensor: its name, device and classes, its unit, the current, minimum, maximum and
 * average values with their string forms, an enable flag, a yes/no flag and a live list of plot
 * points, with change notification.
 */
using System.ComponentModel;
using DynamicData;
using OcctCore.Models.Monitoring;
using OcctCore.Models.SysInfo;
using OxyPlot;

namespace OcctCore.Interfaces.Models.Monitoring;

public interface ISensor : INotifyPropertyChanged
{
    string Name { get; }
    string DeviceName { get; }
    DeviceType DeviceType { get; }
    SensorClass SensorClass { get; }
    UnitOfMeasurement ReadingUnit { get; }
    string Unit { get; }
    double Value { get; }
    double MinValue { get; }
    double MaxValue { get; }
    double AvgValue { get; }
    string ValueStr { get; }
    string MinValueStr { get; }
    string MaxValueStr { get; }
    string AvgValueStr { get; }
    bool IsEnabled { get; set; }
    bool IsYesNo { get; }
    ISourceList<DataPoint> OxyRealTimePoints { get; }
}
