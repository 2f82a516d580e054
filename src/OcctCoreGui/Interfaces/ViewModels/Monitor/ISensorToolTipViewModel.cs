/*
 * Declares read-only tooltip data for a sensor: its name and device name, two icon kinds, the
 * current, maximum, minimum and average values as preformatted strings, and a flag for showing a
 * graph tip.
 */
using Material.Icons;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.Interfaces.ViewModels.Monitor;

public interface ISensorToolTipViewModel : IViewModelBase
{
    string SensorName { get; }
    string DeviceName { get; }
    OcctIconKind OcctTypeIconKind { get; }
    MaterialIconKind SensorClassIconKind { get; }
    string ValueStr { get; }
    string MaxValueStr { get; }
    string MinValueStr { get; }
    string AverageValueStr { get; }
    bool ShowGraphTip { get; }
}
