/*
 * Keeps a core square's fill brush in step with its usage sensor, asking the theme service for a
 * new brush each time the value changes. StartColor and EndColor are read once from two named
 * theme colours.
 */
using System;
using Avalonia.Media;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Monitoring.Live;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Monitor.Live;

/// <summary>
///     The square of a logical core, coloured by its usage.
/// </summary>
public class LiveMonitoringCoreUsageRectViewModel : ViewModelBase, ILiveMonitoringCoreUsageRectViewModel
{
    private SolidColorBrush _fillBrush;

    public SolidColorBrush FillBrush
    {
        get => _fillBrush;
        set => this.RaiseAndSetIfChanged(ref _fillBrush, value);
    }

    public Color StartColor { get; set; }
    public Color EndColor { get; set; }

    public LiveMonitoringCoreUsageRectViewModel(ITranslator translator, IThemeService themeService,
        LiveMonitoringCoreUsage coreUsage) : base(translator)
    {
        StartColor = themeService.GetColor("Depth4BgColor");
        EndColor = themeService.GetColor("PrimaryColor");
        // WhenAnyValue emits the current usage on subscription, so FillBrush is set before any
        // update arrives. The nested path also re-emits if Sensor itself is replaced.
        coreUsage.WhenAnyValue(x => x.Sensor.Value)
            .Subscribe(usage => FillBrush = themeService.GetCoreUsageSolidColorBrush(usage));
    }
}
