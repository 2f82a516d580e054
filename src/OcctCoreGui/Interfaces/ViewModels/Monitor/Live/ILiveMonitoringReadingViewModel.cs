/*
 * Declares a live reading view-model with settable minimum and maximum bounds, a read-only value
 * with its unit and formatted text, an indicator brush, a tooltip view-model and a minimum width.
 */
using Avalonia.Media;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

public interface ILiveMonitoringReadingViewModel : IViewModelBase
{
    double Minimum { get; set; }
    double Maximum { get; set; }
    double Value { get; }
    bool IsProgressBarVisible { get; }
    SolidColorBrush IndicatorBrush { get; set; }
    ISensorToolTipViewModel SensorToolTipViewModel { get; }
    string Unit { get; }
    string ValueStr { get; }
    int MinWidth { get; }
}
