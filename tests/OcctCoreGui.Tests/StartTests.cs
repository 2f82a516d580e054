using Avalonia.Controls;
using System.Reflection;
using Avalonia.Controls.ApplicationLifetimes;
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
using Avalonia.Threading;
using OcctCore.Dto.Schedule;
using OcctCore.Models.Tests;
using OcctCore.Services.Folder;
using ReactiveUI;
using Xunit;

namespace OcctCoreGui.Tests;

public class StartTests
{
    [AvaloniaFact]
    public async Task Start_ShowsTheMainWindowWithItsScreens()
    {
        // Rendering one frame runs layout, so the visual tree and each control's visibility are
        // settled before they are checked.
        var window = Assert.IsType<MainWindow>(await new CoreGuiBootstrapLinuxPersonal().StartAsync([]));
        window.CaptureRenderedFrame();

        Assert.True(window.IsVisible);
        Assert.IsAssignableFrom<ILiveMonitoringViewModel>(window.GetVisualDescendants().OfType<LiveMonitoring>().Single().DataContext);
        Assert.IsAssignableFrom<IMonitoringGraphCollectionViewModel>(window.GetVisualDescendants().OfType<MonitoringGraphCollection>().Single().DataContext);
        var executionArea = window.GetVisualDescendants().OfType<ScheduleExecutionArea>().Single();
        Assert.IsAssignableFrom<IScheduleExecutionAreaViewModel>(executionArea.DataContext);
        // With no schedule on the command line, the execution area stays hidden.
        Assert.False(executionArea.IsVisible);
        window.Close();
    }

    [AvaloniaFact]
    public async Task Start_RunsTheScheduleFileNamedOnTheCommandLine()
    {
        // The schedule file's path is passed as the only command-line argument.
        var file = Path.GetTempFileName();
        File.WriteAllText(file, """{ "ScheduleType": "Custom", "Periods": [ { "TestType": "CPU_SSE", "Duration": "00:00:01" } ] }""");
        var bootstrap = new CoreGuiBootstrapLinuxPersonal();
        var window = await bootstrap.StartAsync([file]);

        Assert.Equal(TestType.CPU_SSE, bootstrap.ScheduleMachine.Execution.Schedule.Periods.Single().TestType);
        // Queued dispatcher jobs are run so the execution area follows the started schedule before
        // its visibility is read.
        Dispatcher.UIThread.RunJobs();
        var executionArea = window.GetVisualDescendants().OfType<ScheduleExecutionArea>().Single();
        Assert.True(executionArea.IsVisible);
        var condensed = executionArea.GetVisualDescendants().OfType<ScheduleExecutionStatusCondensed>().Single();
        // Waits at most 250 × 20 ms = 5 s for the first period to begin, and stops early once it
        // has.
        for (var i = 0; i < 250 && bootstrap.ScheduleMachine.Execution.CurrentSchedulePeriodExecution is null; i++)
            await Task.Delay(20);
        window.CaptureRenderedFrame();
        Assert.Contains("CPU", condensed.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text));
        // The application is shared by every test in the assembly, so the schedule is stopped here
        // rather than left running into the next test.
        await bootstrap.ScheduleMachine.StopAsync();
        window.Close();
    }

    // The program's lifetime ends the dispatcher on shutdown; this one records the exit code (Avalonia lets no
    // class implement the interface, so it is a runtime proxy).
    public class Lifetime : DispatchProxy
    {
        public string[] Args { get; set; }
        public int? ExitCode { get; private set; }

        /// <summary>
        /// Every interface call lands here. Shutdown's exit code is kept, the Args getter gets
        /// Args, and any other member returns null.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(IClassicDesktopStyleApplicationLifetime.Shutdown)) ExitCode = (int)args[0];
            // "get_Args" is the name C# gives the Args property's getter.
            return method.Name == "get_Args" ? Args : null;
        }
    }

    [AvaloniaFact]
    public async Task Start_WithAnUnreadableScheduleFile_LogsTheErrorAndShutsDownWithCode1()
    {
        var file = Path.GetTempFileName();
        // The test expects this file to fail to load, and expects its test type name to appear in
        // error.log.
        File.WriteAllText(file, """{ "ScheduleType": "Custom", "Periods": [ { "TestType": "CPU_TURBO" } ] }""");
        var desktop = DispatchProxy.Create<IClassicDesktopStyleApplicationLifetime, Lifetime>();
        // DispatchProxy.Create returns an instance of Lifetime that implements the interface, so
        // this cast reaches Args and ExitCode.
        var lifetime = (Lifetime)(object)desktop;
        lifetime.Args = [file];
        var windows = new List<Window>();
        // Every window that Start opens is collected so it can be closed at the end. Disposing the
        // result removes the handler.
        using var opened = Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (window, _) => windows.Add((Window)window));

        new CoreGuiBootstrapLinuxPersonal().Start(desktop);
        // Waits at most 500 × 20 ms = 10 s for Shutdown.
        for (var i = 0; i < 500 && lifetime.ExitCode is null; i++)
            await Task.Delay(20);

        Assert.Equal(1, lifetime.ExitCode);
        Assert.Contains("CPU_TURBO", File.ReadAllText(Path.Combine(FolderService.ConfigPath, "error.log")));
        windows.ForEach(window => window.Close());
    }

    [AvaloniaFact]
    public async Task Schedule_ShowsTheSummaryOfEachTestResult()
    {
        var bootstrap = new CoreGuiBootstrapLinuxPersonal();
        var window = await bootstrap.StartAsync([]);
        var area = (IScheduleExecutionAreaViewModel)window.GetVisualDescendants().OfType<ScheduleExecutionArea>().Single().DataContext!;
        var summaries = new List<string>();
        // WhenAnyValue reports the current value at subscription and then every change. Null means
        // no summary is shown.
        area.WhenAnyValue(x => x.ScheduleExecutionViewModel.SummaryViewModel)
            .Subscribe(summary => summaries.Add(summary?.GetType().Name));
        // Ten test types but nine expected names: nulls and repeats are dropped, and the order of
        // first appearance must match.
        TestType[] testTypes = [TestType.CPU_AVX, TestType.OCCT_CPU_LINPACK, TestType.OCCT_LINPACK, TestType.RAM,
            TestType.GPU_3D, TestType.GPU_FURMARK, TestType.GPU_CUDA, TestType.GPU_MEMORY, TestType.POWER_SUPPLY, TestType.DRIVE];

        await bootstrap.ScheduleMachine.StartAsync(new ScheduleDto
        {
            Periods = testTypes.Select(t => new SchedulePeriodDto { TestType = t, Duration = TimeSpan.FromMilliseconds(50) }).ToList()
        });
        // Ten periods of 50 ms each, with at most 200 × 20 ms = 4 s to reach Finished.
        for (var i = 0; i < 200 && bootstrap.ScheduleMachine.Execution.State != TestMachineState.Finished; i++)
            await Task.Delay(20);

        Assert.Equal(["CpuSummaryViewModel", "CpuOnlySummaryViewModel", "CpuBenchmarkSummaryViewModel",
            "LatencyBenchmarkSummaryViewModel", "Gpu3dStandardSummaryViewModel", "Gpu3dAdaptiveSummaryViewModel",
            "GpuComputeSummaryViewModel", "VramSummaryViewModel", "CombinedSummaryViewModel"], summaries.Where(s => s != null).Distinct());
        window.Close();
    }

    /// <summary>
    /// A base bootstrap that reports the OS as unsupported, so StartAsync returns the startup error
    /// window instead of the main window.
    /// </summary>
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
