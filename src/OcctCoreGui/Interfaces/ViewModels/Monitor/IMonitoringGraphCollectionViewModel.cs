/*
 * Declares a graph-collection view-model with settable grid width and opacity.
 */
using System.Collections.ObjectModel;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor;

public interface IMonitoringGraphCollectionViewModel : IViewModelBase
{
    ReadOnlyObservableCollection<IMonitoringGraphViewModel> ActiveGraphViewModels { get; }

    /// <summary>
    /// A plain ReadOnlyCollection raises no change notifications, unlike ActiveGraphViewModels.
    /// </summary>
    ReadOnlyCollection<IMonitoringGraphViewModel> AllGraphViewModels { get; }
    double GridWidth { get; set; }
    double Opacity { get; set; }
}
