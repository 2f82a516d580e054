/*
 * Starts the desktop GUI on top of the core bootstrapper and wires the view models together. Run
 * builds the Avalonia application with this object attached, and App calls Start once the
 * framework is ready. Start runs StartAsync and then, on the UI thread, either installs the
 * returned window as main window or logs the fault and exits with code 1. StartAsync brings up
 * core services behind a splash screen, and CreateMainWindow builds the monitoring and schedule
 * views over the shared translator, settings and theme.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.ReactiveUI;
using Newtonsoft.Json;
using OcctCore.Bootstrappers;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Models.Schedule;
using OcctCore.Models.SysInfo.Linux;
using OcctCore.Models.Tests.Combined;
using OcctCore.Models.Tests.CpuBench;
using OcctCore.Models.Tests.CpuOcct;
using OcctCore.Models.Tests.CpuOnlyOcct;
using OcctCore.Models.Tests.Gpu3d;
using OcctCore.Models.Tests.GpuOcct;
using OcctCore.Models.Tests.GpuUnreal;
using OcctCore.Models.Tests.LatencyBandwidthBench;
using OcctCore.Models.Tests.Vram;
using OcctCore.Services.Exceptions;
using OcctCore.Services.Report;
using OcctCore.Services.Steam;
using OcctCore.Services.TestServerCommunication;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Interfaces.Services.Snackbar;
using OcctCoreGui.Services.Monitoring;
using OcctCoreGui.Services.Snackbar;
using OcctCoreGui.Services.SoftwareUpdate;
using OcctCoreGui.Services.Theme;
using OcctCoreGui.ViewModels;
using OcctCoreGui.ViewModels.Execution;
using OcctCoreGui.ViewModels.Execution.Summaries;
using OcctCoreGui.ViewModels.Monitor;
using OcctCoreGui.ViewModels.Monitor.Live;
using OcctCoreGui.ViewModels.Snackbar;
using OcctCoreGui.ViewModels.Splash;
using OcctCoreGui.Views;
using OcctCoreGui.Views.Splash;
using ReactiveUI;

namespace OcctCoreGui.Bootstrappers;

/// <summary>
///     Starts the GUI over the core's bootstrapper.
/// </summary>
public abstract class CoreGuiBootstrap
{
    /// <summary>
    /// This class reads this field but never assigns it, so a subclass has to set it before Start
    /// runs.
    /// </summary>
    protected BaseBootstrap _baseBootstrap;

    public ThemeService ThemeService { get; private set; }
    public IScheduleMachine ScheduleMachine { get; private set; }
    public SoftwareUpdateMachine SoftwareUpdateMachine { get; private set; }
    public ISnackbarService SnackbarService { get; private set; }

    /// <summary>
    /// This call blocks until the application exits. The handler is installed after platform setup,
    /// so unhandled errors from ReactiveUI pipelines are routed to ReactiveExceptionHandler.
    /// </summary>
    public void Run(string[] args) =>
        AppBuilder.Configure(() => new App { Bootstrap = this })
            .UsePlatformDetect()
            .UseReactiveUI()
            .LogToTrace()
            .AfterSetup(_ => RxApp.DefaultExceptionHandler = new ReactiveExceptionHandler())
            .StartWithClassicDesktopLifetime(args);

    public void Start(IClassicDesktopStyleApplicationLifetime desktop)
    {
        // The continuation runs on the UI synchronization context captured here, where setting
        // MainWindow and shutting down must happen. Null Args become an empty array, so the
        // args.Length check in StartAsync never sees null.
        StartAsync(desktop.Args ?? []).ContinueWith(task =>
        {
            if (task.Exception != null)
            {
                // The log write runs on a pool thread and is waited for, so its awaits never need
                // the blocked UI context. The write therefore finishes before Shutdown(1) ends the
                // app.
                Task.Run(() => ExceptionService.HandleExceptionAsync(task.Exception)).Wait();
                desktop.Shutdown(1);
            }
            else
            {
                desktop.MainWindow = task.Result;
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    ///     Folders, settings, translator, theme, splash screen, core (off the UI thread), then the main window
    ///     (or the startup error window), the update check and the schedule named on the command line.
    /// </summary>
    public async Task<Window> StartAsync(string[] args)
    {
        _baseBootstrap.InitFolders();
        _baseBootstrap.InitSettings();
        _baseBootstrap.InitTranslator();
        var translator = _baseBootstrap.Translator;
        var steamworksService = new SteamworksService();
        ThemeService = new ThemeService(_baseBootstrap.Settings, steamworksService, _baseBootstrap.FolderService);

        // The splash screen stays up while the core starts and closes only after the next window
        // is shown, so at least one window is open throughout.
        var splashScreen = new SplashScreen { DataContext = new SplashScreenViewModel(translator, ThemeService) };
        splashScreen.Show();

        Window window;
        if (_baseBootstrap.IsOsSupported)
        {
            // StartCore runs on the thread pool so the UI thread keeps rendering the splash
            // screen; the await resumes on the UI thread, where windows are created.
            await Task.Run(_baseBootstrap.StartCore);
            window = CreateMainWindow();
        }
        else
        {
            // On an unsupported OS the core is never started, and the error window gets translator
            // keys for its title and description.
            window = new StartupErrorWindow
            {
                DataContext = new StartupErrorViewModel(translator, "StartupError|||UnsupportedOsTitle",
                    "StartupError|||UnsupportedOsDescription", ThemeService)
            };
        }

        // The snackbar service is created before the early return, so it exists for the error
        // window too.
        SnackbarService = new SnackbarService((message, snackbarType) =>
            new SnackbarViewModel(translator, ThemeService, message, snackbarType));
        window.Show();
        splashScreen.Close();
        // Past this point nothing runs on an unsupported OS: no update check and no schedule from
        // the command line, and ScheduleMachine stays null.
        if (!_baseBootstrap.IsOsSupported) return window;

        SoftwareUpdateMachine = new SoftwareUpdateMachine(null, _baseBootstrap.SoftwareLicense,
            _baseBootstrap.Settings, steamworksService, ThemeService, _baseBootstrap.FolderService);
        // The update check is started without being awaited, so the window is usable at once.
        SoftwareUpdateMachine.CheckForUpdateInBackground();

        // A first argument naming an existing file is read as a JSON schedule and started. The
        // window is returned only after that start completes, and a file that fails to parse
        // faults the task, which Start logs before shutting down.
        if (args.Length > 0 && File.Exists(args[0]))
            await ScheduleMachine.StartAsync(JsonConvert.DeserializeObject<ScheduleDto>(await File.ReadAllTextAsync(args[0])));
        return window;
    }

    private MainWindow CreateMainWindow()
    {
        var translator = _baseBootstrap.Translator;
        var settings = _baseBootstrap.Settings;
        var themeService = ThemeService;

        ISensorToolTipViewModel SensorToolTipFactory(ISensor sensor, bool showGraphTip) =>
            new SensorToolTipViewModel(translator, sensor, showGraphTip);

        // Nested factories build the live monitoring tree level by level: sections, their
        // subsections, then readings and per-core usage cells, each level creating its children
        // from the model it is given.
        var liveMonitoringService = new LiveMonitoringService(_baseBootstrap.SysInfo, _baseBootstrap.Monitoring);
        var liveMonitoringViewModel = new LiveMonitoringViewModel(translator, liveMonitoringService.LiveMonitoring,
            section => new LiveMonitoringSectionViewModel(translator, section,
                subSection => new LiveMonitoringSubSectionViewModel(translator, section.DeviceType, subSection,
                    reading => new LiveMonitoringReadingViewModel(translator, themeService, reading, SensorToolTipFactory),
                    coreUsage => new LiveMonitoringCoreUsageRectViewModel(translator, themeService, coreUsage))));

        var monitoringGraphCollectionViewModel = new MonitoringGraphCollectionViewModel(
            _baseBootstrap.Monitoring.Sensors, settings,
            sensor => new MonitoringGraphViewModel(sensor, themeService, translator, SensorToolTipFactory) { IsAreaVisible = true },
            translator);

        // One uploader is passed to both the schedule machine and every execution view model, so
        // they share one UploadResult.
        var uploader = new ScheduleExecutionUploader();
        var reportService = new ReportService(translator);
        // The engine factory ignores its argument and builds a new StressEngine on each call. The
        // root path comes from LinuxSysInfo, or falls back to "/" for any other system-info type
        // or a null one.
        ScheduleMachine = new ScheduleMachine(translator, settings, uploader, _ => new StressEngine(),
            (_baseBootstrap.SysInfo as LinuxSysInfo)?.Root ?? "/");

        ISummaryLineViewModel SummaryLineFactory(string key, bool isHighlighted) =>
            new SummaryLineViewModel(translator, key, isHighlighted);

        // Maps each result type to the summary view model that displays it; these same instances
        // go to every execution view model rather than being created per execution.
        KeyValuePair<Type, ISummaryViewModel>[] summaryViewModels =
        [
            new(typeof(CpuOcctTestResult), new CpuSummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(CpuOnlyOcctTestResult), new CpuOnlySummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(CpuBenchmarkTestResult), new CpuBenchmarkSummaryViewModel(translator, SummaryLineFactory, _baseBootstrap.SysInfo)),
            new(typeof(LatencyBandwidthBenchmarkTestResult), new LatencyBenchmarkSummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(Gpu3dTestResult), new Gpu3dStandardSummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(GpuUnrealTestResult), new Gpu3dAdaptiveSummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(GpuComputeTestResult), new GpuComputeSummaryViewModel(translator)),
            new(typeof(VramTestResult), new VramSummaryViewModel(translator, SummaryLineFactory)),
            new(typeof(CombinedTestResult), new CombinedSummaryViewModel(translator))
        ];

        // Execution view models are built on demand for each execution, with factories for their
        // log lines and status panel plus the shared services above.
        var scheduleExecutionAreaViewModel = new ScheduleExecutionAreaViewModel(translator, ScheduleMachine,
            (execution, showButtons) => new ScheduleExecutionViewModel(
                logLine => new LogLineViewModel(logLine, themeService, translator),
                scheduleExecution => new ScheduleExecutionStatusViewModel(translator, scheduleExecution, themeService),
                summaryViewModels, translator, execution, settings, reportService, uploader,
                _baseBootstrap.SoftwareLicense, ScheduleMachine, showButtons));

        return new MainWindow(liveMonitoringViewModel, monitoringGraphCollectionViewModel, scheduleExecutionAreaViewModel);
    }
}
