/*
 * Creates a section view model for each live monitoring section, keeping their order. Each section
 * shows a separator except the last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Monitoring.Summary;

namespace OcctCoreGui.ViewModels.Monitor.Live;

/// <summary>
///     The live monitoring bar: a section per device type, separated from each other.
/// </summary>
public class LiveMonitoringViewModel : ViewModelBase, ILiveMonitoringViewModel
{
    public List<ILiveMonitoringSectionViewModel> Sections { get; set; }

    public LiveMonitoringViewModel(ITranslator translator, LiveMonitoring liveMonitoring,
        Func<LiveMonitoringSection, ILiveMonitoringSectionViewModel> sectionViewModelFactory) : base(translator)
    {
        Sections = liveMonitoring.Sections.Select(sectionViewModelFactory).ToList();
        // With three sections, the first two get a separator and the third none; a single section
        // gets none.
        for (var i = 0; i < Sections.Count; i++)
            Sections[i].IsSeparatorVisible = i < Sections.Count - 1;
    }
}
