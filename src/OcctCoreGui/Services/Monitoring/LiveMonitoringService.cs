using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Interfaces.Models.SysInfo.Cpu;
using OcctCore.Interfaces.Models.SysInfo.Gpu;
using OcctCore.Interfaces.Models.SysInfo.Memory;
using OcctCoreGui.Interfaces.Services.Monitoring;
using OcctCoreGui.Models.Monitoring.Summary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OcctCoreGui.Services.Monitoring;

public class LiveMonitoringService : ILiveMonitoringService
{
    private readonly ISysInfo _sysInfo;
    private readonly IMonitoring _monitoring;
    public LiveMonitoring LiveMonitoring { get; }
    public List<ISensor> Sensors { get; }
    public LiveMonitoringService(ISysInfo sysInfo, IMonitoring monitoring)
    {
        _sysInfo = sysInfo;
        _monitoring = monitoring;
        LiveMonitoring = new LiveMonitoring();
        LiveMonitoring.Sections.Add(GetCpuSection(_sysInfo.CpuInfos));
        LiveMonitoring.Sections.Add(GetMemorySection(_sysInfo.MemoryInfos));
        LiveMonitoring.Sections.Add(GetGpuSection(_sysInfo.GpuInfos));
        LiveMonitoring.Sections.RemoveAll(s => s == null);
        LiveMonitoring.Sections.RemoveAll(s => s == null);

        Sensors = new List<ISensor>();
        foreach (var section in LiveMonitoring.Sections)
        {
            if (section == null || section.SubSections == null) continue;
            foreach (var subSection in section.SubSections)
            {
                foreach (var reading in subSection.Readings)
                {
                    Sensors.Add(reading.Sensor);
                }
            }
        }
    }

    public LiveMonitoringSection GetCpuSection(ICpuInfos cpuInfos)
    {
        if (!cpuInfos.CpuChips.Any())
            return null;

        return new LiveMonitoringSection
        {
            DeviceType = OcctCore.Models.SysInfo.DeviceType.Cpu,
            SubSections = cpuInfos.CpuChips.Select(GetCpuSubSection).ToList()
        };
    }

    public LiveMonitoringSection GetGpuSection(IGpuInfos gpuInfos)
    {
        if (!gpuInfos.GpuChipSysInfos.Any())
            return null;

        return new LiveMonitoringSection
        {
            DeviceType = OcctCore.Models.SysInfo.DeviceType.Gpu,
            SubSections = gpuInfos.GpuChipSysInfos.Select(GetGpuSubSection).ToList()
        };
    }

    public LiveMonitoringSection GetMemorySection(IMemoryInfos memoryInfos)
    {
        return new LiveMonitoringSection
        {
            DeviceType = OcctCore.Models.SysInfo.DeviceType.Memory,
            SubSections = new List<LiveMonitoringSubSection>
            {
                GetMemorySubSection(memoryInfos)
            }
        };
    }

    public LiveMonitoringSubSection GetCpuSubSection(ICpuChip cpuChip)
    {
        var ls = new LiveMonitoringSubSection
        {
            Name = _sysInfo.CpuInfos.CpuChips.Count == 1
                ? cpuChip.Name
                : $"{cpuChip.Id + 1} - {cpuChip.Name}"
        };

        if (cpuChip.TemperatureSensors.Any())
        {
            var sensor = cpuChip.TemperatureSensors.FirstOrDefault();
            var autoMax = _sysInfo.CpuInfos.TJunction > 0;
            ls.Readings.Add(new LiveMonitoringReading(sensor, autoMax, false, _sysInfo.CpuInfos.TJunction));
        }

        if (cpuChip.VCoreSensors.Any())
        {
            var sensor = cpuChip.VCoreSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, false, false));
        }

        if (cpuChip.PowerSensors.Any())
        {
            var sensor = cpuChip.PowerSensors.First();
            var autoMax = _sysInfo.CpuInfos.MaxTdp < 400;
            ls.Readings.Add(new LiveMonitoringReading(sensor, autoMax, autoMax, _sysInfo.CpuInfos.MaxTdp));
        }

        if (cpuChip.UsageSensor is not null)
        {
            var sensor = cpuChip.UsageSensor;
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, true, 100));
        }

        if (cpuChip.CoreFrequencySensors.Any())
        {
            var sensor = cpuChip.CoreFrequencySensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, true, _sysInfo.CpuInfos.Frequency));
        }

        foreach (var core in cpuChip.LogicalCores.Where(x => x.UsageSensor is not null))
        {
            ls.CoreUsages.Add(new Models.Monitoring.Live.LiveMonitoringCoreUsage
            {
                Sensor = core.UsageSensor,
                CoreType = core.CoreType
            });
        }

        return ls;
    }

    public LiveMonitoringSubSection GetGpuSubSection(IGpuChip gpuChip)
    {
        var ls = new LiveMonitoringSubSection
        {
            Name = _sysInfo.GpuInfos.GpuChipSysInfos.Count == 1
                ? gpuChip.Name
                : $"{gpuChip.Id + 1} - {gpuChip.Name}"
        };

        if (gpuChip.CoreTemperatureSensors.Any())
        {
            var sensor = gpuChip.CoreTemperatureSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, false, 100));
        }

        if (gpuChip.CoreVoltageSensors.Any())
        {
            var sensor = gpuChip.CoreVoltageSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, false, false));
        }

        if (gpuChip.PowerSensors.Any())
        {
            var sensor = gpuChip.PowerSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, true, 100));
        }

        if (gpuChip.UsageSensors.Any())
        {
            var sensor = gpuChip.UsageSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, false, 100));
        }

        if (gpuChip.CoreFrequencySensors.Any())
        {
            var sensor = gpuChip.CoreFrequencySensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, false, false));
        }

        if (gpuChip.MemoryUsageSensors.Any())
        {
            var sensor = gpuChip.MemoryUsageSensors.FirstOrDefault();
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, false, gpuChip.TotalMemory));
        }

        return ls;
    }

    public LiveMonitoringSubSection GetMemorySubSection(IMemoryInfos memoryInfos)
    {
        var ls = new LiveMonitoringSubSection
        {
            Name = "Memory"
        };

        // ReSharper disable once AssignNullToNotNullAttribute
        var memoryTemperature = memoryInfos.MemoryTemperatureSensor;
        if (memoryInfos.MemoryTemperatureSensor is not null)
        {
            var sensor = memoryTemperature;
            ls.Readings.Add(new LiveMonitoringReading(sensor, false, false));
        }

        if (memoryInfos.MemoryLoadSensor is not null)
        {
            var sensor = memoryInfos.MemoryLoadSensor;
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, false, 100));
        }

        if (memoryInfos.PhysicalMemoryUsedSensor is not null)
        {
            var sensor = memoryInfos.PhysicalMemoryUsedSensor;
            ls.Readings.Add(new LiveMonitoringReading(sensor, true, false, memoryInfos.Size));
        }

        return ls;
    }


    public LiveMonitoringSubSection GetFanSubSection()
    {
        var ls = new LiveMonitoringSubSection
        {
            Name = "Fans"
        };

        var fans = _monitoring.Sensors.Where(s => s.SensorClass == OcctCore.Models.Monitoring.SensorClass.Fan)
            .ToList();
        foreach (var fan in fans)
        {
            ls.Readings.Add(new LiveMonitoringReading(fan, true, true, 4000));
        }

        return ls;
    }
}
