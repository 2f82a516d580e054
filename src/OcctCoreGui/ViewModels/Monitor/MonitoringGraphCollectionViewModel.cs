/*
 * Exposes the monitoring graphs for a live-filtered subset of sensors. One graph view model per
 * sensor is built up front. A DynamicData pipeline then keeps the sensors that are enabled, belong
 * to an enabled sensor class and device type, and match the settings' text filter. It puts them
 * back in source order, swaps each for its prebuilt view model and binds the result on the main
 * thread into ActiveGraphViewModels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.Settings;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Monitor;

public class MonitoringGraphCollectionViewModel : ViewModelBase, IMonitoringGraphCollectionViewModel
{
    private readonly ISettings _settings;
    private readonly List<IMonitoringGraphViewModel> _allGraphViewModels;
    private readonly ReadOnlyObservableCollection<IMonitoringGraphViewModel> _graphs;

    public ReadOnlyCollection<IMonitoringGraphViewModel> AllGraphViewModels { get; }
    public ReadOnlyObservableCollection<IMonitoringGraphViewModel> ActiveGraphViewModels => _graphs;

    private double _gridWidth;

    public double GridWidth
    {
        get => _gridWidth;
        set => this.RaiseAndSetIfChanged(ref _gridWidth, value);
    }

    private double _opacity;

    public double Opacity
    {
        get => _opacity;
        set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }

    public MonitoringGraphCollectionViewModel(ObservableCollection<ISensor> sensors, ISettings settings,
        Func<ISensor, IMonitoringGraphViewModel> monitoringGraphViewModelFactory, ITranslator translator)
        : base(translator)
    {
        _settings = settings;

        // View models exist only for sensors present at construction, and the pipeline reuses them
        // through GetGraphViewModel.
        _allGraphViewModels = sensors.Select(monitoringGraphViewModelFactory).ToList();
        AllGraphViewModels = new (_allGraphViewModels);

        // Emits a fresh predicate whenever the enabled set changes. AutoRefresh catches IsEnabled
        // flips on existing items, and ToCollection gives each predicate the whole current set.
        var sensorClassFilterObservable = settings.Values.SensorClassStates
            .ToObservableChangeSet()
            .ObserveOn(RxSchedulers.TaskpoolScheduler)
            .AutoRefresh(s => s.IsEnabled)
            .Filter(s => s.IsEnabled)
            .Transform(s => s.SensorClass)
            .ToCollection()
            .Select<IReadOnlyCollection<OcctCore.Models.Monitoring.SensorClass>, Func<ISensor, bool>>(items =>
            {
                bool Filter(ISensor sensor)
                {
                    return items.Contains(sensor.SensorClass);
                }

                return Filter;
            });

        var deviceTypeFilterObservable = settings.Values.DeviceTypeStates
            .ToObservableChangeSet()
            .ObserveOn(RxSchedulers.TaskpoolScheduler)
            .AutoRefresh(s => s.IsEnabled)
            .Filter(s => s.IsEnabled)
            .Transform(s => s.DeviceType)
            .ToCollection()
            .Select<IReadOnlyCollection<OcctCore.Models.SysInfo.DeviceType>, Func<ISensor, bool>>(items =>
            {
                bool Filter(ISensor sensor)
                {
                    return items.Contains(sensor.DeviceType);
                }

                return Filter;
            });

        // The predicate updates only after the text has been unchanged for 300 ms. Empty or null
        // text matches every sensor; otherwise the test is a case-insensitive substring match, so
        // "cpu" matches "CPU Core".
        var nameFilterObservable = this.WhenAnyValue(x => x._settings.Values.MonitoringTextFilter)
            .Throttle(TimeSpan.FromMilliseconds(300))
            .Select<string, Func<ISensor, bool>>(name =>
            {
                bool Filter(ISensor sensor)
                {
                    if (string.IsNullOrEmpty(name))
                        return true;

                    return sensor.Name.Contains(name, StringComparison.InvariantCultureIgnoreCase);
                }

                return Filter;
            });

        // Each predicate emitted by a filter observable re-evaluates every sensor. Sorting by
        // source index keeps graph order stable: of sensors A, B and C, if only C and A pass, A
        // comes first. Batches of more than 50 changes when sorting, or more than 25 when binding,
        // are applied as a reset.
        sensors.ToObservableChangeSet()
            .AutoRefresh(s => s.IsEnabled)
            .Filter(s => s.IsEnabled)
            .Filter(sensorClassFilterObservable)
            .Filter(deviceTypeFilterObservable)
            .Filter(nameFilterObservable)
            .Sort(SortExpressionComparer<ISensor>.Ascending(s => sensors.IndexOf(s)), resetThreshold: 50)
            .Transform(GetGraphViewModel)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Bind(out _graphs, resetThreshold: 25)
            .Subscribe();
    }

    /// <summary>
    /// First throws InvalidOperationException if no view model was built for the sensor.
    /// </summary>
    private IMonitoringGraphViewModel GetGraphViewModel(ISensor sensor)
    {
        return _allGraphViewModels.First(v => v.Sensor == sensor);
    }
}
