/*
 * Declares a monitoring section view-model that holds a list of sub-sections, a current
 * sub-section, a selected index, a list of ids and two visibility flags.
 */
using System.Collections.Generic;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

public interface ILiveMonitoringSectionViewModel : IViewModelBase
{
    List<ILiveMonitoringSubSectionViewModel> SubSectionViewModels { get; set; }
    ILiveMonitoringSubSectionViewModel LiveMonitoringSubSectionViewModel { get; set; }
    int SelectedIndex { get; set; }
    List<int> Ids { get; }
    bool IsSelectVisible { get; }
    bool IsSeparatorVisible { get; set; }
}
