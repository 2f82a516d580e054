/*
 * Exposes one sensor's name, device, icons and its current, minimum, average and maximum value
 * strings for a tooltip. The icon kinds are computed once in the constructor. The four value
 * strings follow the sensor's change notifications through WhenAnyValue and ToProperty.
 * ShowGraphTip is fixed by whoever creates the view model.
 */
using System.Reactive.Linq;
using Material.Icons;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Models.Icons;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Monitor;

public class SensorToolTipViewModel : ViewModelBase, ISensorToolTipViewModel {
	#region Fields
	private readonly ISensor _sensor;
	private readonly ObservableAsPropertyHelper<string> _valueStr;
	private readonly ObservableAsPropertyHelper<string> _maxValueStr;
	private readonly ObservableAsPropertyHelper<string> _minValueStr;
	private readonly ObservableAsPropertyHelper<string> _averageValueStr;
	#endregion

	#region Public properties
	/// <summary>
	/// Read from the sensor on each access and not observed, so a rename raises no change
	/// notification here.
	/// </summary>
	public string SensorName => _sensor.Name;
	
	public string DeviceName => _sensor.DeviceName;
	
	public OcctIconKind OcctTypeIconKind { get; }
	
	public MaterialIconKind SensorClassIconKind { get; }

	public string ValueStr => _valueStr.Value;

	public string MaxValueStr => _maxValueStr.Value;

	public string MinValueStr => _minValueStr.Value;

	public string AverageValueStr => _averageValueStr.Value;

	public bool ShowGraphTip { get; }
	#endregion
	
	public SensorToolTipViewModel(
		ITranslator translator, 
		ISensor sensor,
		bool showGraphTip) : base(translator) {
		
		_sensor = sensor;
		ShowGraphTip = showGraphTip;
		
		// Read once; unlike the graph view model, these icons do not follow later DeviceType or
		// SensorClass changes.
		OcctTypeIconKind = _sensor.DeviceType.GetOcctIconKind();
		SensorClassIconKind = _sensor.SensorClass.GetIconKind();
		// Each value string re-publishes whenever the sensor raises a change for the matching
		// property.
		_valueStr = this.WhenAnyValue(x => x._sensor.ValueStr)
			.ToProperty(this, x => x.ValueStr);
		_minValueStr = this.WhenAnyValue(x => x._sensor.MinValueStr)
			.ToProperty(this, x => x.MinValueStr);
		_averageValueStr = this.WhenAnyValue(x => x._sensor.AvgValueStr)
			.ToProperty(this, x => x.AverageValueStr);
		_maxValueStr = this.WhenAnyValue(x => x._sensor.MaxValueStr)
			.ToProperty(this, x => x.MaxValueStr);
	}
}
