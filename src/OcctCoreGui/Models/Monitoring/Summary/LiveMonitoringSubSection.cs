/*
 * One named block of the summary: its readings plus per-core usage entries, with both lists
 * started empty.
 */
using OcctCoreGui.Models.Monitoring.Live;
using System.Collections.Generic;

namespace OcctCoreGui.Models.Monitoring.Summary;

public class LiveMonitoringSubSection
{
    public string Name { get; set; }
    /// <summary>
    /// Only these readings feed the service's flat Sensors list.
    /// </summary>
    public List<LiveMonitoringReading> Readings { get; set; }

    // Per-core usage readings (CPU only).
    public List<LiveMonitoringCoreUsage> CoreUsages { get; set; }

    public LiveMonitoringSubSection()
    {
        Readings = new List<LiveMonitoringReading>();
        CoreUsages = new List<LiveMonitoringCoreUsage>();
    }
}
