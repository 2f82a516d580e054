/*
 * Turns a live reading into display state. The sensor value is mirrored into Value and formatted
 * into ValueStr. It is also combined with the reading's maximum to pick a bar brush from the theme
 * service. Minimum is not set by this class and stays 0 unless a caller sets it.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using Avalonia.Media;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Monitoring.Summary;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Monitor.Live;

/// <summary>
///     A reading of the live monitoring bar: value, unit and a bar coloured by how full it is.
/// </summary>
public class LiveMonitoringReadingViewModel : ViewModelBase, ILiveMonitoringReadingViewModel
{
    private readonly ObservableAsPropertyHelper<double> _value;
    private readonly ObservableAsPropertyHelper<string> _valueStr;
    private double _minimum;
    private double _maximum;
    private SolidColorBrush _indicatorBrush;

    public double Minimum
    {
        get => _minimum;
        set => this.RaiseAndSetIfChanged(ref _minimum, value);
    }

    public double Maximum
    {
        get => _maximum;
        set => this.RaiseAndSetIfChanged(ref _maximum, value);
    }

    public double Value => _value.Value;
    public string ValueStr => _valueStr.Value;
    public bool IsProgressBarVisible { get; }

    public SolidColorBrush IndicatorBrush
    {
        get => _indicatorBrush;
        set => this.RaiseAndSetIfChanged(ref _indicatorBrush, value);
    }

    public ISensorToolTipViewModel SensorToolTipViewModel { get; }
    public string Unit { get; }
    public int MinWidth => 90;

    public LiveMonitoringReadingViewModel(ITranslator translator, IThemeService themeService,
        LiveMonitoringReading reading, Func<ISensor, bool, ISensorToolTipViewModel> sensorToolTipViewModelFactory)
        : base(translator)
    {
        IsProgressBarVisible = reading.ShowProgressBar;
        Unit = reading.Sensor.Unit;
        SensorToolTipViewModel = sensorToolTipViewModelFactory(reading.Sensor, false);

        _value = reading.WhenAnyValue(x => x.Sensor.Value).ToProperty(this, x => x.Value);
        // Values of magnitude 100 or more drop decimals, while smaller ones keep at most one. For
        // example, 123.456 gives "123", 12.34 gives "12.3", 5.0 gives "5" and -150 gives "-150".
        // Invariant culture keeps a dot separator in every locale.
        _valueStr = this.WhenAnyValue(x => x.Value)
            .Select(value => value.ToString(Math.Abs(value) >= 100 ? "0" : "0.#", CultureInfo.InvariantCulture))
            .ToProperty(this, x => x.ValueStr);
        // Only Maximum follows the reading; a change to Max updates it and so recolours the bar.
        reading.WhenAnyValue(x => x.Max).Subscribe(max => Maximum = max);
        // Value as a percentage of the maximum: 45 with max 90 gives 50. A zero or negative
        // maximum yields 0 rather than dividing by zero. The result is not clamped, so 120 over a
        // max of 100 gives 120.
        this.WhenAnyValue(x => x.Value, x => x.Maximum, (value, max) => max > 0 ? value / max * 100 : 0)
            .Subscribe(percentage => IndicatorBrush = themeService.GetUsageBarSolidColorBrush(percentage));
    }
}
