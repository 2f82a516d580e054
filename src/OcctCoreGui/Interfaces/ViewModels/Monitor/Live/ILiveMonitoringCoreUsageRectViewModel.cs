/*
 * Declares a core-usage rectangle view-model with a settable fill brush and settable start and end
 * colors.
 */
using Avalonia.Media;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

public interface ILiveMonitoringCoreUsageRectViewModel : IViewModelBase
{
    SolidColorBrush FillBrush { get; set; }
    Color StartColor { get; set; }
    Color EndColor { get; set; }
}
