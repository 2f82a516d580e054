using System;
using System.Collections.Generic;
using System.Linq;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Monitoring.Summary;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Monitor.Live;

/// <summary>
///     A section of the live monitoring (a device type): shows one of its sub sections (chips) at a time.
/// </summary>
public class LiveMonitoringSectionViewModel : ViewModelBase, ILiveMonitoringSectionViewModel
{
    private ILiveMonitoringSubSectionViewModel _liveMonitoringSubSectionViewModel;
    private int _selectedIndex;
    private bool _isSeparatorVisible;

    public List<ILiveMonitoringSubSectionViewModel> SubSectionViewModels { get; set; }

    public ILiveMonitoringSubSectionViewModel LiveMonitoringSubSectionViewModel
    {
        get => _liveMonitoringSubSectionViewModel;
        set => this.RaiseAndSetIfChanged(ref _liveMonitoringSubSectionViewModel, value);
    }

    /// <summary>
    ///     Index of the sub section shown, from 0.
    /// </summary>
    public int SelectedIndex
    {
        get => _selectedIndex;
        set => this.RaiseAndSetIfChanged(ref _selectedIndex, value);
    }

    /// <summary>
    ///     Numbers of the sub sections, from 1.
    /// </summary>
    public List<int> Ids { get; }

    public bool IsSelectVisible => Ids.Count > 1;

    public bool IsSeparatorVisible
    {
        get => _isSeparatorVisible;
        set => this.RaiseAndSetIfChanged(ref _isSeparatorVisible, value);
    }

    public LiveMonitoringSectionViewModel(ITranslator translator, LiveMonitoringSection section,
        Func<LiveMonitoringSubSection, ILiveMonitoringSubSectionViewModel> subSectionViewModelFactory) : base(translator)
    {
        SubSectionViewModels = section.SubSections.Select(subSectionViewModelFactory).ToList();
        Ids = Enumerable.Range(1, SubSectionViewModels.Count).ToList();
        this.WhenAnyValue(x => x.SelectedIndex)
            .Subscribe(index => LiveMonitoringSubSectionViewModel = SubSectionViewModels[index]);
    }
}
