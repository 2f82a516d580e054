/*
 * Declares a per-sensor graph view-model that pairs an OxyPlot model and controller with title
 * brushes, icon kinds, preformatted value strings, settable update and area flags, and a tooltip
 * view-model. Sensor is nullable, so implementations and bindings must handle a graph that has no
 * sensor.
 */
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Models.Icons;
using OxyPlot;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor;

public interface IMonitoringGraphViewModel : IViewModelBase
{
    PlotController PlotController { get; set; }
    PlotModel PlotModel { get; set; }
    SolidColorBrush TitleBgBrush { get; }
    ISensor? Sensor { get; }
    double YAxisMinimumMaxValue { get; set; }
    string SensorName { get; }
    string SensorValueStr { get; }
    MaterialIconKind SensorClassIconKind { get; }
    string ValueStr { get; }
    bool ShouldUpdate { get; set; }
    bool IsAreaVisible { get; set; }
    ISensorToolTipViewModel SensorToolTipViewModel { get; }
    OcctIconKind OcctTypeIconKind { get; }
    SolidColorBrush TitleFgBrush { get; }
}
