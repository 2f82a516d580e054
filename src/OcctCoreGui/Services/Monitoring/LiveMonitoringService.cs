/*
 * Builds the tree of sensors shown on the live monitoring summary from the injected system info,
 * once, at construction. The constructor adds CPU, memory and GPU sections in that order and drops
 * the CPU or GPU section when no such chip exists. It then flattens every reading's sensor into
 * Sensors. Each per-device builder takes only the first sensor of each kind and decides, per
 * reading, whether a bar is drawn, whether Max follows observed peaks, and the starting Max.
 * GetFanSubSection reads fan sensors from the monitoring service instead.
 */
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Interfaces.Models.SysInfo.Cpu;
using OcctCore.Interfaces.Models.SysInfo.Gpu;
using OcctCore.Interfaces.Models.SysInfo.Memory;
using OcctCore.Models.Monitoring;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Interfaces.Services.Monitoring;
using OcctCoreGui.Models.Monitoring.Live;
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
        // Only the CPU and GPU builders can return null; the memory section is always kept, even
        // with no readings.
        LiveMonitoring.Sections.RemoveAll(s => s == null);

        // Sensors follows section, sub-section and reading order; the per-core sensors in
        // CoreUsages are not included.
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

    /// <summary>
    /// Returns null when there are no CPU chips, and the constructor then removes it; otherwise it
    /// builds one sub-section per chip.
    /// </summary>
    public LiveMonitoringSection GetCpuSection(ICpuInfos cpuInfos)
    {
        if (!cpuInfos.CpuChips.Any())
            return null;

        return new LiveMonitoringSection
        {
            DeviceType = DeviceType.Cpu,
            SubSections = cpuInfos.CpuChips.Select(GetCpuSubSection).ToList()
        };
    }

    /// <summary>
    /// Same shape as the CPU section: null without GPU chips, otherwise one sub-section per GPU
    /// chip.
    /// </summary>
    public LiveMonitoringSection GetGpuSection(IGpuInfos gpuInfos)
    {
        if (!gpuInfos.GpuChipSysInfos.Any())
            return null;

        return new LiveMonitoringSection
        {
            DeviceType = DeviceType.Gpu,
            SubSections = gpuInfos.GpuChipSysInfos.Select(GetGpuSubSection).ToList()
        };
    }

    /// <summary>
    /// Always returns a section with a single memory sub-section, whatever sensors the memory info
    /// exposes.
    /// </summary>
    public LiveMonitoringSection GetMemorySection(IMemoryInfos memoryInfos)
    {
        return new LiveMonitoringSection
        {
            DeviceType = DeviceType.Memory,
            SubSections = new List<LiveMonitoringSubSection>
            {
                GetMemorySubSection(memoryInfos)
            }
        };
    }

    public LiveMonitoringSubSection GetCpuSubSection(ICpuChip cpuChip)
    {
        // The chip count comes from the injected system info, not from the argument. With one chip
        // the name is used alone; otherwise it gets a 1-based prefix, so Id 0 named X gives "1 -
        // X".
        var subSection = new LiveMonitoringSubSection
        {
            Name = _sysInfo.CpuInfos.CpuChips.Count == 1
                ? cpuChip.Name
                : $"{cpuChip.Id + 1} - {cpuChip.Name}"
        };

        if (cpuChip.TemperatureSensors.Any())
        {
            // A bar is drawn only when a junction temperature is known, and that value also
            // becomes the fixed Max.
            var showProgressBar = _sysInfo.CpuInfos.TJunction > 0;
            subSection.Readings.Add(new LiveMonitoringReading(cpuChip.TemperatureSensors.FirstOrDefault(), showProgressBar, false, _sysInfo.CpuInfos.TJunction));
        }

        if (cpuChip.VCoreSensors.Any())
        {
            subSection.Readings.Add(new LiveMonitoringReading(cpuChip.VCoreSensors.FirstOrDefault(), false, false));
        }

        if (cpuChip.PowerSensors.Any())
        {
            // With a MaxTdp below 400, the reading gets a bar and a Max that starts at MaxTdp and
            // rises with peaks, so 125 can rise to 140; at 400 or more, neither applies and Max
            // stays MaxTdp.
            var autoMax = _sysInfo.CpuInfos.MaxTdp < 400;
            subSection.Readings.Add(new LiveMonitoringReading(cpuChip.PowerSensors.First(), autoMax, autoMax, _sysInfo.CpuInfos.MaxTdp));
        }

        if (cpuChip.UsageSensor is not null)
        {
            // If this sensor reports in Percentage, Max stays 100 and peaks are not tracked,
            // despite autoMax.
            subSection.Readings.Add(new LiveMonitoringReading(cpuChip.UsageSensor, true, true, 100));
        }

        if (cpuChip.CoreFrequencySensors.Any())
        {
            // Max starts at the CPU's rated Frequency and follows any higher observed peaks.
            subSection.Readings.Add(new LiveMonitoringReading(cpuChip.CoreFrequencySensors.FirstOrDefault(), true, true, _sysInfo.CpuInfos.Frequency));
        }

        // Only logical cores that have a usage sensor get a per-core entry.
        foreach (var core in cpuChip.LogicalCores.Where(x => x.UsageSensor is not null))
        {
            subSection.CoreUsages.Add(new LiveMonitoringCoreUsage
            {
                Sensor = core.UsageSensor,
                CoreType = core.CoreType
            });
        }

        return subSection;
    }

    public LiveMonitoringSubSection GetGpuSubSection(IGpuChip gpuChip)
    {
        // Naming follows the CPU rule, counted over GPU chips.
        var subSection = new LiveMonitoringSubSection
        {
            Name = _sysInfo.GpuInfos.GpuChipSysInfos.Count == 1
                ? gpuChip.Name
                : $"{gpuChip.Id + 1} - {gpuChip.Name}"
        };

        if (gpuChip.CoreTemperatureSensors.Any())
        {
            // Temperature gets a bar with a fixed Max of 100 and no peak tracking.
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.CoreTemperatureSensors.FirstOrDefault(), true, false, 100));
        }

        if (gpuChip.CoreVoltageSensors.Any())
        {
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.CoreVoltageSensors.FirstOrDefault(), false, false));
        }

        if (gpuChip.PowerSensors.Any())
        {
            // Power starts at a Max of 100 and rises with observed peaks.
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.PowerSensors.FirstOrDefault(), true, true, 100));
        }

        if (gpuChip.UsageSensors.Any())
        {
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.UsageSensors.FirstOrDefault(), true, false, 100));
        }

        if (gpuChip.CoreFrequencySensors.Any())
        {
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.CoreFrequencySensors.FirstOrDefault(), false, false));
        }

        if (gpuChip.MemoryUsageSensors.Any())
        {
            // Memory usage is scaled against the chip's TotalMemory.
            subSection.Readings.Add(new LiveMonitoringReading(gpuChip.MemoryUsageSensors.FirstOrDefault(), true, false, gpuChip.TotalMemory));
        }

        return subSection;
    }

    /// <summary>
    /// Each reading is added only when its sensor exists, so this sub-section can end up empty.
    /// </summary>
    public LiveMonitoringSubSection GetMemorySubSection(IMemoryInfos memoryInfos)
    {
        var subSection = new LiveMonitoringSubSection
        {
            Name = "Memory"
        };

        if (memoryInfos.MemoryTemperatureSensor is not null)
        {
            subSection.Readings.Add(new LiveMonitoringReading(memoryInfos.MemoryTemperatureSensor, false, false));
        }

        if (memoryInfos.MemoryLoadSensor is not null)
        {
            subSection.Readings.Add(new LiveMonitoringReading(memoryInfos.MemoryLoadSensor, true, false, 100));
        }

        if (memoryInfos.PhysicalMemoryUsedSensor is not null)
        {
            // Used physical memory is scaled against the total memory Size.
            subSection.Readings.Add(new LiveMonitoringReading(memoryInfos.PhysicalMemoryUsedSensor, true, false, memoryInfos.Size));
        }

        return subSection;
    }


    public LiveMonitoringSubSection GetFanSubSection()
    {
        var subSection = new LiveMonitoringSubSection
        {
            Name = "Fans"
        };

        // Fans come from the monitoring service's sensor list, not from the system info, filtered
        // by SensorClass.Fan.
        var fans = _monitoring.Sensors.Where(s => s.SensorClass == SensorClass.Fan)
            .ToList();
        foreach (var fan in fans)
        {
            // Each fan gets a bar whose Max starts at 4000 and rises if the fan reports a higher
            // peak, such as 4500.
            subSection.Readings.Add(new LiveMonitoringReading(fan, true, true, 4000));
        }

        return subSection;
    }
}
