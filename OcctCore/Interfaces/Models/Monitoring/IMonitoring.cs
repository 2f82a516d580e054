/*
 * Monitoring exposes only an observable collection of sensors.
 */
using System.Collections.ObjectModel;

namespace OcctCore.Interfaces.Models.Monitoring;

public interface IMonitoring
{
    ObservableCollection<ISensor> Sensors { get; }
}
