/*
 * Root of the live monitoring tree: a list of device sections, started as an empty list.
 */
using OcctCore.Interfaces.Models.Monitoring;
using System.Collections.Generic;

namespace OcctCoreGui.Models.Monitoring.Summary;

public class LiveMonitoring
{
    public List<LiveMonitoringSection> Sections { get; set; }

    public LiveMonitoring()
    {
        Sections = new List<LiveMonitoringSection>();
    }
}
