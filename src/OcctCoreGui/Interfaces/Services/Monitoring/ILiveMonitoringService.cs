namespace OcctCoreGui.Interfaces.Services.Monitoring;

public interface ILiveMonitoringService {
    OcctCoreGui.Models.Monitoring.Summary.LiveMonitoring LiveMonitoring { get; }
    System.Collections.Generic.List<OcctCore.Interfaces.Models.Monitoring.ISensor> Sensors { get; }
}
