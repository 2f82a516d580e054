/*
 * Draws one sensor's real-time values as an OxyPlot area chart and supplies theme colors, icons
 * and value text for the graph's title bar. The constructor sets up reactive subscriptions. Theme
 * or sensor-class changes recolor the series and plot, and points added to or removed from the
 * sensor's real-time list are mirrored into the area series. The plot model is built on the first
 * point change. UpdatePlot always recomputes axis bounds from the series, but it redraws only
 * while both ShouldUpdate and IsAreaVisible are true.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Avalonia.Media;
using DynamicData;
using DynamicData.Binding;
using Material.Icons;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCore.Models.Monitoring;
using OcctCore.Models.Monitoring.Engine.HwInfo;
using OcctCore.Models.Settings;
using OcctCore.Models.SysInfo;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Models.Icons;
using OxyPlot;
using OxyPlot.Avalonia;
using OxyPlot.Axes;
using OxyPlot.Series;
using ReactiveUI;
using Axis = OxyPlot.Axes.Axis;
using LineStyle = OxyPlot.LineStyle;

namespace OcctCoreGui.ViewModels.Monitor;

public class MonitoringGraphViewModel : ViewModelBase, IMonitoringGraphViewModel {
	#region Constants
	private const int MaxRetention = 120;
	#endregion
	
	#region Fields
	private readonly bool _stopRequested = false;
	private readonly IThemeService _themeService;
	/// <summary>
	/// Width in X units of the visible window, which ends at the newest point.
	/// </summary>
	private readonly int _xAxisRange = 100;
	private readonly ObservableAsPropertyHelper<OcctIconKind> _deviceTypeIconKind;
	private OxyColor _fillColor;
	private bool _isAreaVisible;
	private OxyColor _lineColor;
	private PlotController _plotController;
	private PlotModel _plotModel;
	private AreaSeries? _areaSeries;
	private ISensor _sensor;
	private readonly ObservableAsPropertyHelper<MaterialIconKind> _sensorClassIconKind;
	private bool _shouldUpdate;
	private readonly ObservableAsPropertyHelper<SolidColorBrush> _titleBgBrush;
	private readonly ObservableAsPropertyHelper<string> _valueStr;
	private LinearAxis _xAxis;
	private LinearAxis _yAxis;
	/// <summary>
	/// Floor for the Y axis maximum of non-percent, non-yes/no sensors; see UpdateAxisBounds.
	/// </summary>
	private double _yAxisMinimumMaxValue;
	private ObservableAsPropertyHelper<SolidColorBrush> _titleFgBrush;
	#endregion
	
	#region Public properties
	public OcctIconKind OcctTypeIconKind => _deviceTypeIconKind.Value;

	public bool IsAreaVisible {
		get => _isAreaVisible;
		set => this.RaiseAndSetIfChanged(ref _isAreaVisible, value);
	}
	
	public PlotController PlotController {
		get => _plotController;
		set => this.RaiseAndSetIfChanged(ref _plotController, value);
	}
	
	public PlotModel PlotModel {
		get => _plotModel;
		set => this.RaiseAndSetIfChanged(ref _plotModel, value);
	}

	public ISensor Sensor => _sensor;

	public MaterialIconKind SensorClassIconKind => _sensorClassIconKind.Value;

	public string SensorName => Sensor.Name;
	
	public string SensorValueStr => Sensor.ValueStr;

	public bool ShouldUpdate {
		get => _shouldUpdate;
		set => this.RaiseAndSetIfChanged(ref _shouldUpdate, value);
	}

	public SolidColorBrush TitleBgBrush => _titleBgBrush.Value;
	
	public SolidColorBrush TitleFgBrush => _titleFgBrush.Value;

	public string ValueStr => _valueStr.Value;

	public double YAxisMinimumMaxValue {
		get => _yAxisMinimumMaxValue;
		set => this.RaiseAndSetIfChanged(ref _yAxisMinimumMaxValue, value);
	}

	public ISensorToolTipViewModel SensorToolTipViewModel { get; }
	#endregion

	public MonitoringGraphViewModel(ISensor sensor,
		IThemeService themeService, 
		ITranslator translator,
		Func<ISensor, bool, ISensorToolTipViewModel> sensorToolTipViewModelFactory) : base(translator) {
		_themeService = themeService;
		// Graph tooltips are created with the graph tip shown.
		SensorToolTipViewModel = sensorToolTipViewModelFactory(sensor, true);
		
		// Setup snap tracker
		PlotController = new PlotController();
		// Clears OxyPlot's default mouse and keyboard bindings, so the only interaction left is
		// snap-tracking on a left mouse press.
		PlotController.UnbindAll();
		PlotController.BindMouseDown(OxyMouseButton.Left, PlotCommands.SnapTrack);
		
		_sensor = sensor;

		// Update colors when the theme changes
		this.WhenAnyValue(x => x._sensor.SensorClass, x => x._themeService.Skin, (sensorClass, skin) => _themeService.GetColor($"{Sensor.SensorClass}GraphLineColor").ToOxyColor())
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.Subscribe(color => {
				// The color is kept in the field as well as applied. The series does not exist
				// until the first point arrives.
				_lineColor = color;
				if (_areaSeries!=null) _areaSeries.Color = color;
			});
		this.WhenAnyValue(x => x._sensor.SensorClass,  x=> x._themeService.Skin, (sensorClass, skin) => _themeService.GetColor($"{sensorClass}GraphFillColor").ToOxyColor())
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.Subscribe(color => {
				_fillColor = color;
				if (_areaSeries!=null) _areaSeries.Fill = color;
			});
		this.WhenAnyValue(x => x._themeService.Skin)
			.Select(skin => _themeService.GetColor("TableRowEvenBgColor").ToOxyColor())
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.Subscribe(color => {
				// Before the first point the plot model is null. GeneratePlotModel then reads the
				// current theme colors itself.
				if (_plotModel!=null) _plotModel.Background = color;
			});
		this.WhenAnyValue(x => x._themeService.Skin)
			.Select(skin => _themeService.GetColor("TableRowEvenFgColor").ToOxyColor())
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.Subscribe(color => {
				if(_plotModel!=null) {
					_plotModel.TextColor = color;
				}
			});
		_titleBgBrush = this.WhenAnyValue(x => x._sensor.SensorClass, x => x._themeService.Skin, (sensorClass, skin) => _themeService.GetSolidColorBrush($"{sensorClass}GraphTitleBgBrush"))
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.ToProperty(this, x => x.TitleBgBrush);
		_titleFgBrush = this.WhenAnyValue(x => x._sensor.SensorClass, x => x._themeService.Skin, (sensorClass, skin) => _themeService.GetSolidColorBrush($"{sensorClass}GraphTitleFgBrush"))
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.ToProperty(this, x => x.TitleFgBrush);
		
		_sensorClassIconKind = this.WhenAnyValue(x => x._sensor.SensorClass)
			.Select(v => v.GetIconKind())
			.ToProperty(this, x => x.SensorClassIconKind);
		
		_deviceTypeIconKind = this.WhenAnyValue(x => x._sensor.DeviceType)
			.Select(v => v.GetOcctIconKind())
			.ToProperty(this, x => x.OcctTypeIconKind);
		
		_valueStr = this.WhenAnyValue(x => x._sensor.ValueStr)
			.ToProperty(this, x => x.ValueStr);

		// Additions and removals use two separate Connect subscriptions on the same source list.
		_sensor.OxyRealTimePoints.Connect()
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.OnItemAdded(p => {
				// The first point change builds the plot model, axes and area series.
				_plotModel ??= GeneratePlotModel();
				// Add a duplicate heat map color series (Gradient 2)
				if (_areaSeries != null) {
					_areaSeries.Points.Add(p);
					// Each real point gets a partner at the same X and Y -500 in Points2, so the
					// fill reaches below the axis minimum. Color2 is transparent, so this baseline
					// is never drawn as a line.
					_areaSeries.Points2.Add(new DataPoint(p.X, -500));
					// Runs on every added point; UpdatePlot decides whether to actually redraw.
					UpdatePlot();
				}
			})
			.Subscribe();
		
		_sensor.OxyRealTimePoints.Connect()
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.OnItemRemoved(p => {
				_plotModel ??= GeneratePlotModel();
				// Remove a duplicate heat map color series (Gradient 2)
				if (_areaSeries != null) {
					_areaSeries.Points.Remove(p);
					// Baseline points are separate DataPoint instances, so they are matched by X
					// within 0.01 rather than by equality. This removes every baseline point at
					// that X.
					_areaSeries.Points2.RemoveAll(point => Math.Abs(point.X - p.X) < 0.01);
				}
			}, true)
			.Subscribe();
			
		// When both flags become true together, the plot redraws at once, so a graph that was
		// hidden catches up with points added meanwhile.
		this.WhenAnyValue(x => x.ShouldUpdate, x => x.IsAreaVisible, (shouldUpdate, isAreaVisible) => shouldUpdate && isAreaVisible)
			.ObserveOn(RxSchedulers.MainThreadScheduler)
			.Subscribe(v => {
				if(v)	UpdatePlot();
			});
	}
	
	// Creates the graph
	private PlotModel GeneratePlotModel() {
		// Before UpdateAxisBounds runs, the X window is set to end at the retention limit. With a
		// limit of 300 and a range of 100, it shows 200 to 300.
		double maxRealTimeRetention = HwInfoSensor.MaxRealTimeRetention;
		var generatedPlotModel = new PlotModel {
			Background = _themeService.GetColor("TableRowEvenBgColor").ToOxyColor(),
			PlotAreaBorderThickness = new OxyThickness(0),
            TextColor = _themeService.GetColor("TableRowEvenFgColor").ToOxyColor(),
            TitleFontSize = 11
		};
		
		// Add a new y-axis
		_yAxis = new LinearAxis {
			Position = AxisPosition.Left,
			IsAxisVisible = true,
			IntervalLength = 50,
			MajorGridlineStyle = LineStyle.Solid,
			MajorGridlineColor = _themeService.GetColor("GridLinesBrush").ToOxyColor(),
			TickStyle = TickStyle.None,
			AxislineStyle = LineStyle.None,
			Minimum = 0,
			Maximum = YAxisMinimumMaxValue
		};
		// The Y axis starts at 0 to YAxisMinimumMaxValue; UpdateAxisBounds replaces these bounds
		// on every update.
		generatedPlotModel.Axes.Add(_yAxis);
		
		// Add a new x-axis
		_xAxis = new LinearAxis {
			IsAxisVisible = false,
			Position = AxisPosition.Bottom,
			Minimum = maxRealTimeRetention - _xAxisRange,
			Maximum = maxRealTimeRetention,
			AxislineStyle = LineStyle.Solid,
			TextColor = OxyColors.Transparent,
			TickStyle = TickStyle.None
		};
		generatedPlotModel.Axes.Add(_xAxis);
		
		// The series is stored in a field so the point subscriptions can append to it directly.
		_areaSeries = CreateAreaSeries(Sensor);

		// Remove previous plots just incase
		generatedPlotModel.Series.Clear();

		// Add the area series
		generatedPlotModel.Series.Add(_areaSeries);
		
		return generatedPlotModel;
	}

	/// <summary>
	/// Uses the same theme keys as the constructor's color subscriptions, so a newly created series
	/// matches the current skin.
	/// </summary>
	private void UpdateColorBrushes() {
		_lineColor = _themeService.GetColor($"{Sensor.SensorClass}GraphLineColor").ToOxyColor();
		_fillColor = _themeService.GetColor($"{Sensor.SensorClass}GraphFillColor").ToOxyColor();
	}

	// Creates the Area series for the current sensor
	private AreaSeries CreateAreaSeries(ISensor sensor) {
		UpdateColorBrushes();
		
		// The tracker shows the point's Y value with up to two decimals, followed by the sensor's
		// unit.
		return new AreaSeries {
			Tag = sensor,
			Color = _lineColor,
			Fill = _fillColor,
			Color2 = OxyColor.Parse("#00FFFFFF"),
			EdgeRenderingMode = EdgeRenderingMode.PreferSpeed,
			TrackerFormatString = @"{4:#####0.##} " + sensor.Unit
		};
	}
	
	// Updates the axis bounds based on the new values
	private void UpdateAxisBounds(AreaSeries serie) {
		// Slides the X window to end at the newest point. If the last X is 250, the window is 150
		// to 250.
		_xAxis.Maximum = serie.Points.Last().X;
		_xAxis.Minimum = serie.Points.Last().X - _xAxisRange;
            
		// Y axis
		double lowestPoint = serie.Points.Min(p => p.Y);
		// The axis starts at 0 unless some value is negative. With a lowest value of -3, the
		// minimum becomes -3.
		_yAxis.Minimum = lowestPoint > 0 ? 0 : lowestPoint;
		if (Sensor.IsYesNo) {
			// Yes-No binary
			_yAxis.Maximum = 1;
			_yAxis.LabelFormatter = YesNoFormatter;
			// A huge interval length keeps the axis from placing ticks between the ends, so only
			// No and Yes labels appear.
			_yAxis.IntervalLength = double.MaxValue;
		} else {
			// Regular values
			_yAxis.LabelFormatter = null;
			_yAxis.IntervalLength = 50;
			if (Sensor.Unit == "%") {
				// Percent sensors get a fixed top of 100; the minimum still follows any negative
				// values.
				_yAxis.Maximum = 100;
			} else {
				try {
					double highestValue = serie.Points.Max(p => p.Y);
					// The floor wins when it exceeds the data; otherwise 10% headroom is added.
					// With a floor of 100: highest 80 gives 100, highest 200 gives 220.
					_yAxis.Maximum = YAxisMinimumMaxValue > highestValue ? YAxisMinimumMaxValue : highestValue * 1.1;
				} catch { /*ignored*/ }
			}
		}
	}

	// Formatting for the Yes No sensors, instead of showing 1, and 0, show Yes and No
	private static string YesNoFormatter(double d) { return d < 0.5 ? "No" : "Yes"; }

	// Updates the plot based on the current sensor data
	private void UpdatePlot() {
		// The plot model stays null until the sensor delivers its first point.
		if (PlotModel == null) return;

		if (PlotModel.Series.Count == 0) return;
		
		// GeneratePlotModel adds exactly one series, the area series.
		var serie = (AreaSeries) PlotModel.Series[0];

		// Bounds are updated even while hidden, so they are current when redrawing resumes.
		UpdateAxisBounds(serie);

		if (_stopRequested) return;
		
		if(ShouldUpdate == false) return;
		
		// Skip if not visible, graph doesn't update fast enough when closed
		if(IsAreaVisible == false) return;
		
		// Passing false skips data refresh; points are added to the series directly, so only a
		// repaint is needed.
		PlotModel.InvalidatePlot(false);
	}
}
