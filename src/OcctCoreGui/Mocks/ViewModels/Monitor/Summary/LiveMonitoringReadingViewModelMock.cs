/*
 * Supplies a live reading view model with fixed values: a purple indicator, a visible progress bar
 * over 0 to 100, and a reading in MHz. Each instance creates its own tooltip mock.
 */
using Avalonia.Media;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using ReactiveUI;

namespace OcctCoreGui.Mocks.ViewModels.Monitor.Summary
{
    public class LiveMonitoringReadingViewModelMock : ViewModelBaseMock, ILiveMonitoringReadingViewModel
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Value { get; }
        public bool IsProgressBarVisible { get; }
        public SolidColorBrush IndicatorBrush { get; set; }
        public ISensorToolTipViewModel SensorToolTipViewModel { get; }
        public string Unit { get; }
        public string ValueStr { get; }
        public int MinWidth { get; }

        public LiveMonitoringReadingViewModelMock()
        {
            Minimum = 0;
            Maximum = 100;
            IsProgressBarVisible = true;
            IndicatorBrush = new SolidColorBrush(Colors.Purple, 1);
            SensorToolTipViewModel = new SensorToolTipViewModelMock();
            // The leading space keeps the unit apart from the number if it is appended straight
            // after ValueStr.
            Unit = " MHz";
            Value = 1212.2d;
            // A literal string, not formatted from Value, so changing Value alone does not change
            // the displayed text.
            ValueStr = "1212.2";
            MinWidth = 100;

        }
    }
}
