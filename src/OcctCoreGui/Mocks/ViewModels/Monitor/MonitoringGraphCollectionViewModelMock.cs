/*
 * Supplies a graph collection view model with thirty mock graphs created up front.
 * AllGraphViewModels and ActiveGraphViewModels wrap the same list, so both expose the same thirty
 * graphs. GridWidth and Opacity start at zero.
 */
using DynamicData;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace OcctCoreGui.Mocks.ViewModels.Monitor
{
    public class MonitoringGraphCollectionViewModelMock : ViewModelBaseMock, IMonitoringGraphCollectionViewModel
    {
        public ReadOnlyObservableCollection<IMonitoringGraphViewModel> ActiveGraphViewModels { get; }
        public ReadOnlyCollection<IMonitoringGraphViewModel> AllGraphViewModels { get; }
        public double GridWidth { get; set; }

        public double Opacity { get; set; }

        public MonitoringGraphCollectionViewModelMock()
        {
            var list = new ObservableCollection<IMonitoringGraphViewModel>();
            for (int i = 0; i < 30; i++) list.Add(new MonitoringGraphViewModelMock());
            AllGraphViewModels = new ReadOnlyCollection<IMonitoringGraphViewModel>(list);
            // No reference to list is kept after the constructor, so the active set cannot gain or
            // lose graphs once built.
            ActiveGraphViewModels = new ReadOnlyObservableCollection<IMonitoringGraphViewModel>(list);
        }
    }
}
