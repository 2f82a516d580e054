/*
 * Holds one sensor shown in the live summary, with its display options and the Max used to scale
 * it. The constructor gives percentage sensors Max 100; otherwise the passed max applies, and with
 * AutoMax it climbs to the highest MaxValue the sensor reports and never falls back.
 */
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Models.Monitoring;
using ReactiveUI;
using System;
using System.Reactive.Subjects;

namespace OcctCoreGui.Models.Monitoring.Summary;

public class LiveMonitoringReading : ReactiveObject
{
    private ISensor _sensor;
    private double _max;

    public ISensor Sensor
    {
        get => _sensor;
        set => this.RaiseAndSetIfChanged(ref _sensor, value);
    }
    public bool ShowProgressBar { get; set; }
    public bool AutoMax { get; set; }

    public double Max
    {
        get => _max;
        private set => this.RaiseAndSetIfChanged(ref _max, value);
    }

    public LiveMonitoringReading() 
    {
    }

    public LiveMonitoringReading(ISensor sensor, bool showProgressBar, bool autoMax, double max = 0)
    {
        Sensor = sensor;
        ShowProgressBar = showProgressBar;
        AutoMax = autoMax;
        Max = max;

        // The sensor argument must not be null, because its unit is read here.
        if (sensor.ReadingUnit == UnitOfMeasurement.Percentage)
        {
            Max = 100;
        }
        else if (AutoMax)
        {
            // For example, a start of 65 and a MaxValue of 80 give 80; a later MaxValue of 70
            // keeps 80.
            this.WhenAnyValue(x => x._sensor.MaxValue).Subscribe(x => Max = Math.Max(Max, x));
        }
    }
}
