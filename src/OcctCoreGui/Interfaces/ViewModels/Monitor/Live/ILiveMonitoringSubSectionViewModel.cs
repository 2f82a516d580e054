/*
 * Declares a sub-section view-model for one device type, with a name, a list of reading
 * view-models, core-usage rectangles with their row count and visibility, and a read-only
 * observable list of flag strings.
 */
using OcctCore.Models.SysInfo;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

public interface ILiveMonitoringSubSectionViewModel : IViewModelBase
{
    List<ILiveMonitoringReadingViewModel> Readings { get; set; }
    DeviceType DeviceType { get; }
    string Name { get; }
    List<ILiveMonitoringCoreUsageRectViewModel> CoreUsageRects { get; set; }
    bool IsCoreUsageRectsVisible { get; }
    int CoreUsageRowCount { get; }
    ReadOnlyObservableCollection<string> Flags { get; }
}
