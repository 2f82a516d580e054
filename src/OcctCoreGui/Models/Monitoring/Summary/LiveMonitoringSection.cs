using System.Collections.Generic;

namespace OcctCoreGui.Models.Monitoring.Summary;

public class LiveMonitoringSection
{
    public OcctCore.Models.SysInfo.DeviceType DeviceType { get; set; }
    public List<LiveMonitoringSubSection> SubSections { get; set; }

    public LiveMonitoringSection()
    {
        SubSections = new List<LiveMonitoringSubSection>();
    }
}
