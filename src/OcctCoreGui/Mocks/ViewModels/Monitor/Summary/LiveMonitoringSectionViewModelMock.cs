/*
 * Supplies a section view model with two named sub-sections. The second one is preselected, and
 * the section has fixed Ids and three flags. The constructor fills SubSectionViewModels first and
 * then picks the current sub-section by SelectedIndex.
 */
using DynamicData;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace OcctCoreGui.Mocks.ViewModels.Monitor.Summary
{
    public class LiveMonitoringSectionViewModelMock : ViewModelBaseMock, ILiveMonitoringSectionViewModel
    {
        public List<ILiveMonitoringSubSectionViewModel> SubSectionViewModels { get; set; }

        public ILiveMonitoringSubSectionViewModel LiveMonitoringSubSectionViewModel { get; set; }
        public int SelectedIndex { get; set; }
        public List<int> Ids { get; }

        public bool IsSelectVisible { get; }

        public bool IsSeparatorVisible { get; set; }

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<string> Flags { get; }

        public LiveMonitoringSectionViewModelMock()
        {
            SubSectionViewModels = new();
            SubSectionViewModels.Add(new LiveMonitoringSubSectionViewModelMock { Name = "Intel Core i7 14700K" });
            SubSectionViewModels.Add(new LiveMonitoringSubSectionViewModelMock { Name = "Intel Core i7 14700K #2" });

            // Holds one id per sub-section, in the same order as SubSectionViewModels.
            Ids = new List<int> { 1, 2 };
            SelectedIndex = 1;
            IsSelectVisible = true;
            // This runs after both entries are added, so index 1 exists and resolves to the
            // sub-section named with "#2". With fewer than two entries, the indexer would throw
            // ArgumentOutOfRangeException.
            LiveMonitoringSubSectionViewModel = SubSectionViewModels[SelectedIndex];
            IsSeparatorVisible = true;
            // The wrapped collection is not kept anywhere, so Flags always holds exactly these
            // three strings.
            Flags = new(new System.Collections.ObjectModel.ObservableCollection<string> { "Flag1", "Flag2", "Flag3" });
        }
    }
}
