/*
 * Gives GUI code one service that exposes the live monitoring data and its list of sensors.
 */
using System.Collections.Generic;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Models.Monitoring.Summary;

namespace OcctCoreGui.Interfaces.Services.Monitoring;

public interface ILiveMonitoringService
{
    LiveMonitoring LiveMonitoring { get; }
    List<ISensor> Sensors { get; }
}
