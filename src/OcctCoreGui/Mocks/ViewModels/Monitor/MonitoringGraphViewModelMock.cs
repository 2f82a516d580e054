/*
 * Builds a graph view model with fixed sensor labels and an OxyPlot chart of thirty random
 * readings. The constructor sets the label properties. It then calls GeneratePlotModel, which adds
 * the background and two axes, keeps the axes in _xAxis and _yAxis, and calls CreateAreaSeries for
 * the data. Properties the constructor does not set, such as Sensor, SensorValueStr, TitleFgBrush
 * and YAxisMinimumMaxValue, keep their default null, false or zero.
 */
using Avalonia.Media;
using Material.Icons;
using Newtonsoft.Json.Bson;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Models.Icons;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace OcctCoreGui.Mocks.ViewModels.Monitor
{
    public class MonitoringGraphViewModelMock : ViewModelBaseMock, IMonitoringGraphViewModel
    {
        private LinearAxis _xAxis;
        private LinearAxis _yAxis;
        public PlotController PlotController { get; set; }
        public PlotModel PlotModel { get; set; }
        public SolidColorBrush TitleBgBrush { get; }
        public ISensor Sensor { get; set; }
        public double YAxisMinimumMaxValue { get; set; }
        public string SensorName { get; }
        public string SensorValueStr { get; }
        public MaterialIconKind SensorClassIconKind { get; }
        public string ValueStr { get; }
        public bool ShouldUpdate { get; set; }
        public bool IsAreaVisible { get; set; }

        public ISensorToolTipViewModel SensorToolTipViewModel { get; }
        public OcctIconKind OcctTypeIconKind { get; }
        public SolidColorBrush TitleFgBrush { get; }

        public MonitoringGraphViewModelMock()
        {
            PlotController = new PlotController();
            // Removing every default binding means the chart ignores mouse and keyboard input, so
            // it cannot be panned or zoomed.
            PlotController.UnbindAll();

            OcctTypeIconKind = OcctIconKind.Cpu;
            SensorName = "Core CCD1";
            SensorClassIconKind = MaterialIconKind.TemperatureCelsius;
            ValueStr = "52.23 °C";
            // Uses the same colour string as the area fill in CreateAreaSeries, so the title
            // background matches the chart fill.
            TitleBgBrush = new SolidColorBrush(Color.Parse("#50FDBF6F"), 1);
            PlotModel = GeneratePlotModel();
            SensorToolTipViewModel = new SensorToolTipViewModelMock();
        }

        private PlotModel GeneratePlotModel()
        {
            PlotModel plotModel = new PlotModel
            {
                Background = OxyPlot.OxyColor.Parse("#343232"),
                PlotAreaBorderThickness = new OxyThickness(0),
                TextColor = OxyPlot.OxyColors.White,
                TitleFontSize = 11,
            };

            _yAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                IsAxisVisible = true,
                IntervalLength = 20,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColors.Gray,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                AxislineStyle = OxyPlot.LineStyle.None,
                Minimum = 0,
                Maximum = YAxisMinimumMaxValue
            };

            plotModel.Axes.Add(_yAxis);

            // The hidden x axis spans 0 to 30, which covers the thirty points at X = 0 to 29
            // produced by CreateAreaSeries.
            _xAxis = new LinearAxis
            {
                IsAxisVisible = false,
                Position = AxisPosition.Bottom,
                Minimum = 0,
                Maximum = 30,
                AxislineStyle = OxyPlot.LineStyle.Solid,
                TextColor = OxyPlot.OxyColors.Transparent,
                TickStyle = OxyPlot.Axes.TickStyle.None,
            };

            plotModel.Axes.Add(_xAxis);

            // Generate
            AreaSeries series = CreateAreaSeries();

            // The model is new, so clearing it leaves exactly one series after the next line.
            plotModel.Series.Clear();
            plotModel.Series.Add(series);

            return plotModel;
        }

        private AreaSeries CreateAreaSeries()
        {
            var lineColor = OxyPlot.OxyColor.Parse("#FDBF6F");
            var fillColor = OxyPlot.OxyColor.Parse("#50FDBF6F");

            var series = new AreaSeries
            {
                Color = lineColor,
                Fill = fillColor,
                Color2 = OxyColor.Parse("#00FFFFFF"),
                EdgeRenderingMode = OxyPlot.EdgeRenderingMode.PreferSpeed,
            };

            // Each call makes its own Random, so each graph mock gets a different curve.
            var r = new Random();
            // NextDouble is in [0, 1), so every Y lies in [30, 33). For example, 0.5 gives 31.5.
            for (int i = 0; i < 30; i++) series.Points.Add(new DataPoint(i, r.NextDouble() * 3 + 30));

            // Pairing each point with a baseline point at Y = 0 and the same X makes the area fill
            // run from the curve down to zero.
            foreach (var point in series.Points) series.Points2.Add(new OxyPlot.DataPoint(point.X, 0));

            return series;
        }
    }
}
