/*
 * Holds one sensor's readings. Update is the only way the values change: it keeps a running
 * minimum, maximum and mean over every reading since construction, plus a bounded window of plot
 * points. The numeric properties raise change notifications, and the string forms are raised by
 * hand because they are computed from the numbers. Format shows yes/no sensors as words and the
 * others with their unit symbol.
 */
using System.Globalization;
using DynamicData;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Models.SysInfo;
using OxyPlot;
using ReactiveUI;

namespace OcctCore.Models.Monitoring.Engine.HwInfo;

/// <summary>
///     A sensor of the monitoring engine: its value, minimum, maximum, average and real-time points.
/// </summary>
public class HwInfoSensor : ReactiveObject, ISensor
{
    /// <summary>
    ///     How many real-time points each sensor keeps.
    /// </summary>
    public static int MaxRealTimeRetention { get; set; } = 120;

    private double _value;
    private double _minValue;
    private double _maxValue;
    private double _avgValue;
    private double _sum;
    private long _count;
    private bool _isEnabled = true;

    public string Name { get; }
    public string DeviceName { get; }
    public DeviceType DeviceType { get; }
    public SensorClass SensorClass { get; }
    public UnitOfMeasurement ReadingUnit { get; }
    public bool IsYesNo { get; }
    /// <summary>
    /// Plot points use the reading count as x, not time: successive updates give x = 1, 2, 3 and so
    /// on.
    /// </summary>
    public ISourceList<DataPoint> OxyRealTimePoints { get; } = new SourceList<DataPoint>();

    public string Unit => ReadingUnit switch
    {
        UnitOfMeasurement.Percentage => "%",
        UnitOfMeasurement.Celsius => "°C",
        UnitOfMeasurement.MHz => "MHz",
        UnitOfMeasurement.Watt => "W",
        UnitOfMeasurement.Volt => "V",
        UnitOfMeasurement.Ampere => "A",
        UnitOfMeasurement.Rpm => "RPM",
        UnitOfMeasurement.MB => "MB",
        _ => string.Empty
    };

    public double Value
    {
        get => _value;
        private set => this.RaiseAndSetIfChanged(ref _value, value);
    }

    public double MinValue
    {
        get => _minValue;
        private set => this.RaiseAndSetIfChanged(ref _minValue, value);
    }

    public double MaxValue
    {
        get => _maxValue;
        private set => this.RaiseAndSetIfChanged(ref _maxValue, value);
    }

    public double AvgValue
    {
        get => _avgValue;
        private set => this.RaiseAndSetIfChanged(ref _avgValue, value);
    }

    public string ValueStr => Format(Value);
    public string MinValueStr => Format(MinValue);
    public string MaxValueStr => Format(MaxValue);
    public string AvgValueStr => Format(AvgValue);

    public bool IsEnabled
    {
        get => _isEnabled;
        set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
    }

    public HwInfoSensor(string name, string deviceName, DeviceType deviceType, SensorClass sensorClass,
        UnitOfMeasurement readingUnit, bool isYesNo = false)
    {
        Name = name;
        DeviceName = deviceName;
        DeviceType = deviceType;
        SensorClass = sensorClass;
        ReadingUnit = readingUnit;
        IsYesNo = isYesNo;
    }

    /// <summary>
    ///     Takes a new reading.
    /// </summary>
    public void Update(double value)
    {
        _count++;
        _sum += value;
        // The first reading seeds the minimum and maximum, because their fields start at 0 and
        // would otherwise clamp them; for example readings 5 then 3 give a minimum of 3, a maximum
        // of 5 and an average of 4.
        MinValue = _count == 1 ? value : Math.Min(MinValue, value);
        MaxValue = _count == 1 ? value : Math.Max(MaxValue, value);
        AvgValue = _sum / _count;
        Value = value;
        // The string properties have no backing fields, so their notifications are raised here
        // after the numbers change.
        this.RaisePropertyChanged(nameof(ValueStr));
        this.RaisePropertyChanged(nameof(MinValueStr));
        this.RaisePropertyChanged(nameof(MaxValueStr));
        this.RaisePropertyChanged(nameof(AvgValueStr));

        OxyRealTimePoints.Edit(points =>
        {
            points.Add(new DataPoint(_count, value));
            // Drops the oldest points in one step; for example 121 points with a retention of 120
            // removes the first one. Lowering MaxRealTimeRetention trims the window on the next
            // update.
            if (points.Count > MaxRealTimeRetention) points.RemoveRange(0, points.Count - MaxRealTimeRetention);
        });
    }

    private string Format(double value)
    {
        // Yes/no sensors read No below 0.5 and Yes otherwise.
        if (IsYesNo) return value < 0.5 ? "No" : "Yes";
        // Values of 100 or more lose their decimals: 123.456 gives "123", while 3.14159 gives
        // "3.14". A unitless reading has no trailing space.
        var number = value.ToString(value >= 100 ? "0" : "0.##", CultureInfo.InvariantCulture);
        return string.IsNullOrEmpty(Unit) ? number : $"{number} {Unit}";
    }
}
