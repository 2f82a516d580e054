/*
 * Supplies a tooltip view model with fixed text for one CPU temperature reading. It gives the
 * current, minimum, average and maximum values as preformatted strings. All properties are
 * get-only and set once in the constructor, except ShowGraphTip, which is never assigned and stays
 * false.
 */
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Models.Icons;
using ReactiveUI;
using System.Reactive.Linq;
using System.Threading;

namespace OcctCoreGui.Mocks.ViewModels.Monitor
{
    public class SensorToolTipViewModelMock : ViewModelBaseMock, ISensorToolTipViewModel
    {
        public string SensorName { get; }
        public string DeviceName { get; }
        public OcctIconKind OcctTypeIconKind { get; }
        public MaterialIconKind SensorClassIconKind { get; }
        public string ValueStr { get; }
        public string MaxValueStr { get; }
        public string MinValueStr { get; }
        public string AverageValueStr { get; }
        public bool ShowGraphTip { get; }

        public SensorToolTipViewModelMock()
        {
            SensorName = "CPU Temperature";
            DeviceName = "AMD Ryzen 5900X";
            OcctTypeIconKind = OcctIconKind.Cpu;
            SensorClassIconKind = MaterialIconKind.TemperatureCelsius;
            // Matches the ValueStr of the graph mock, so a graph and its tooltip show the same
            // reading.
            ValueStr = "52.23 °C";
            MinValueStr = "35.25 °C";
            AverageValueStr = "45.25 °C";
            MaxValueStr = "75.25 °C";
        }
    }
}
