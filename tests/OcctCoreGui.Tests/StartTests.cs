using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using OcctCore.Bootstrappers.EditionPlatformSpecific;
using OcctCoreGui.Bootstrappers.EditionPlatformSpecific;
using OcctCoreGui.Bootstrappers.EditionSpecific;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.UserControls.Execution;
using OcctCoreGui.UserControls.Monitor;
using OcctCoreGui.UserControls.Monitor.Live;
using OcctCoreGui.Views;
using Xunit;

namespace OcctCoreGui.Tests;

public class StartTests
{
    [AvaloniaFact]
    public async Task Start_ShowsTheMainWindowWithItsScreens()
    {
        var window = Assert.IsType<MainWindow>(await new CoreGuiBootstrapLinuxPersonal().StartAsync([]));
        window.CaptureRenderedFrame();

        Assert.True(window.IsVisible);
        Assert.IsAssignableFrom<ILiveMonitoringViewModel>(window.GetVisualDescendants().OfType<LiveMonitoring>().Single().DataContext);
        Assert.IsAssignableFrom<IMonitoringGraphCollectionViewModel>(window.GetVisualDescendants().OfType<MonitoringGraphCollection>().Single().DataContext);
        var executionArea = window.GetVisualDescendants().OfType<ScheduleExecutionArea>().Single();
        Assert.IsAssignableFrom<IScheduleExecutionAreaViewModel>(executionArea.DataContext);
        Assert.False(executionArea.IsVisible);
        window.Close();
    }

    private class UnsupportedOs : BaseBootstrapLinuxPersonal
    {
        public override bool IsOsSupported => false;
    }

    private class UnsupportedOsBootstrap : CoreGuiBootstrapPersonal
    {
        public UnsupportedOsBootstrap() => _baseBootstrap = new UnsupportedOs();
    }

    [AvaloniaFact]
    public async Task Start_OnAnUnsupportedOs_ShowsTheTranslatedStartupError()
    {
        var window = Assert.IsType<StartupErrorWindow>(await new UnsupportedOsBootstrap().StartAsync([]));
        window.CaptureRenderedFrame();

        var texts = window.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
        Assert.Contains("Operating system not supported", texts);
        Assert.Contains("This edition of OCCT runs on Linux, on x64 or arm64 processors only.", texts);
        Assert.Contains("Close OCCT", texts);
        window.Close();
    }
}
