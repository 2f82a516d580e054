/*
 * Pairs one logical core's usage sensor with its core type; changing Sensor raises a ReactiveUI
 * change notification, changing CoreType does not.
 */
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Models.SysInfo.Cpu;
using ReactiveUI;

namespace OcctCoreGui.Models.Monitoring.Live;

public class LiveMonitoringCoreUsage : ReactiveObject
{
    private ISensor _sensor;

    public ISensor Sensor
    {
        get => _sensor;
        set => this.RaiseAndSetIfChanged(ref _sensor, value);
    }

    public CpuCoreType CoreType { get; set; }
}
