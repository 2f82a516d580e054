/*
 * One device-type group of the live summary, holding its sub-sections in a list started empty.
 */
using System.Collections.Generic;
using OcctCore.Models.SysInfo;

namespace OcctCoreGui.Models.Monitoring.Summary;

public class LiveMonitoringSection
{
    public DeviceType DeviceType { get; set; }
    public List<LiveMonitoringSubSection> SubSections { get; set; }

    public LiveMonitoringSection()
    {
        SubSections = new List<LiveMonitoringSubSection>();
    }
}
