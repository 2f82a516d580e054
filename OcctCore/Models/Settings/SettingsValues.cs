/*
 * The user's settings as JSON-serializable properties whose setters raise a notice only when the
 * value differs, which Settings listens to in order to save. Each sensor class and device type has
 * an enabled flag kept in an observable collection.
 */
using System;
using System.Collections.ObjectModel;
using OcctCore.Models.Monitoring;
using OcctCore.Models.SysInfo;
using OcctCore.Models.VersionUpdate;
using Newtonsoft.Json;
using ReactiveUI;

namespace OcctCore.Models.Settings;

[JsonObject] // ReactiveObject is a DataContract: serialize the public properties
public class SettingsValues : ReactiveObject
{
    /// <summary>
    /// These field values are the defaults when there is no file or a key is missing from it, with
    /// empty strings and uploads off.
    /// </summary>
    private SkinEnum _skin = SkinEnum.OCCT;
    private double _fontSizeOffset;
    private VersionUpdateCheckType _checkForUpdates = VersionUpdateCheckType.Stable;
    private string _monitoringTextFilter = string.Empty;
    private string _saveReportPath = string.Empty;
    private bool _allowSolronorUpload;

    public SkinEnum Skin
    {
        get => _skin;
        set => this.RaiseAndSetIfChanged(ref _skin, value);
    }

    public double FontSizeOffset
    {
        get => _fontSizeOffset;
        set => this.RaiseAndSetIfChanged(ref _fontSizeOffset, value);
    }

    public VersionUpdateCheckType CheckForUpdates
    {
        get => _checkForUpdates;
        set => this.RaiseAndSetIfChanged(ref _checkForUpdates, value);
    }

    /// <summary>
    /// Settable so the JSON reader can supply the file's collection, but replacing it raises no
    /// change notice.
    /// </summary>
    public ObservableCollection<SensorClassState> SensorClassStates { get; set; } = new();

    public ObservableCollection<DeviceTypeState> DeviceTypeStates { get; set; } = new();

    public string MonitoringTextFilter
    {
        get => _monitoringTextFilter;
        set => this.RaiseAndSetIfChanged(ref _monitoringTextFilter, value);
    }

    public string SaveReportPath
    {
        get => _saveReportPath;
        set => this.RaiseAndSetIfChanged(ref _saveReportPath, value);
    }

    public bool AllowSolronorUpload
    {
        get => _allowSolronorUpload;
        set => this.RaiseAndSetIfChanged(ref _allowSolronorUpload, value);
    }

    /// <summary>
    ///     Adds a state, enabled, for each sensor class and device type that has none.
    /// </summary>
    public void AddMissingStates()
    {
        // Each enum value is looked up in the whole list, so a saved state keeps its flag.
        // Duplicates from the file, and states for values no longer in the enum, are left in
        // place.
        foreach (var sensorClass in Enum.GetValues<SensorClass>())
            if (!SensorClassStates.Any(s => s.SensorClass == sensorClass))
                SensorClassStates.Add(new SensorClassState { SensorClass = sensorClass, IsEnabled = true });
        foreach (var deviceType in Enum.GetValues<DeviceType>())
            if (!DeviceTypeStates.Any(s => s.DeviceType == deviceType))
                DeviceTypeStates.Add(new DeviceTypeState { DeviceType = deviceType, IsEnabled = true });
    }
}

[JsonObject]
public class SensorClassState : ReactiveObject
{
    private bool _isEnabled;

    /// <summary>
    /// A plain property with no notice, so changing it triggers no save; only IsEnabled does.
    /// </summary>
    public SensorClass SensorClass { get; set; }

    public bool IsEnabled
    {
        get => _isEnabled;
        set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
    }
}

[JsonObject]
public class DeviceTypeState : ReactiveObject
{
    private bool _isEnabled;

    public DeviceType DeviceType { get; set; }

    public bool IsEnabled
    {
        get => _isEnabled;
        set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
    }
}
