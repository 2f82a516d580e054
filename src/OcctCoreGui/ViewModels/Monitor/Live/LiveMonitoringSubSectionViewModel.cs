/*
 * Builds a chip's view state from its sub section. The factories create one view model per reading
 * and one per core usage, in the sub section's order. It also works out the row count for the
 * core-square grid. Core type names are listed only when the chip mixes types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Monitoring.Live;
using OcctCoreGui.Models.Monitoring.Summary;

namespace OcctCoreGui.ViewModels.Monitor.Live;

/// <summary>
///     A chip in the live monitoring bar: its readings and, for a CPU, a square per logical core.
/// </summary>
public class LiveMonitoringSubSectionViewModel : ViewModelBase, ILiveMonitoringSubSectionViewModel
{
    public List<ILiveMonitoringReadingViewModel> Readings { get; set; }
    public DeviceType DeviceType { get; }
    public string Name { get; }
    public List<ILiveMonitoringCoreUsageRectViewModel> CoreUsageRects { get; set; }
    public bool IsCoreUsageRectsVisible => CoreUsageRects.Count > 0;
    /// <summary>
    /// Row count for a near-square grid: 8 cores give ceil(sqrt 8) = 3 rows, 16 give 4, and none
    /// give 0.
    /// </summary>
    public int CoreUsageRowCount => (int)Math.Ceiling(Math.Sqrt(CoreUsageRects.Count));

    /// <summary>
    ///     The chip's core types, when it has more than one.
    /// </summary>
    public ReadOnlyObservableCollection<string> Flags { get; }

    public LiveMonitoringSubSectionViewModel(ITranslator translator, DeviceType deviceType,
        LiveMonitoringSubSection subSection,
        Func<LiveMonitoringReading, ILiveMonitoringReadingViewModel> readingViewModelFactory,
        Func<LiveMonitoringCoreUsage, ILiveMonitoringCoreUsageRectViewModel> coreUsageRectViewModelFactory)
        : base(translator)
    {
        DeviceType = deviceType;
        Name = subSection.Name;
        Readings = subSection.Readings.Select(readingViewModelFactory).ToList();
        CoreUsageRects = subSection.CoreUsages.Select(coreUsageRectViewModelFactory).ToList();
        // Distinct keeps the first-seen order of the core type names.
        var coreTypes = subSection.CoreUsages.Select(c => c.CoreType.ToString()).Distinct().ToList();
        // One core type, or none, yields an empty list, so flags show only for chips with two or
        // more core types.
        Flags = new ReadOnlyObservableCollection<string>(new ObservableCollection<string>(coreTypes.Count > 1 ? coreTypes : []));
    }
}
