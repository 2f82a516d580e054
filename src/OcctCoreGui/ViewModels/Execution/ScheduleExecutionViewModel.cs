/*
 * Drives the view of one schedule execution. Reactive pipelines turn the execution's state, its
 * schedule and the uploader's result into flags that decide which buttons show. The execution's
 * log is mirrored into a collection of line view models sorted by time and updated on the main
 * thread. Each new period result swaps in the summary view model registered for its type. Commands
 * pass user actions to the schedule machine, the clipboard, a browser or the message bus. All
 * subscriptions are built in the constructor, which reads the passed execution directly, so it
 * must not be null.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Binding;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Licensing;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Services.Report;
using OcctCore.Interfaces.Services.TestServerCommunication;
using OcctCore.Models.Schedule;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.GpuOcct;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using OcctCoreGui.Models.Messages;
using ReactiveUI;
using Splat;

namespace OcctCoreGui.ViewModels.Execution;

public class ScheduleExecutionViewModel : ViewModelBase, IScheduleExecutionViewModel
{
    /// <summary>
    /// Keyed by the exact runtime type of a TestResult. DisplaySummary indexes it directly, so a
    /// result type without an entry throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<Type, ISummaryViewModel> _summaryViewModels;
    private readonly IScheduleMachine _scheduleMachine;
    protected readonly IReportService _reportService;
    protected readonly ISoftwareLicense _softwareLicense;
    private readonly ISettings _settings;
    protected readonly IScheduleExecutionUploader _scheduleExecutionUploader;

    /// <summary>
    /// Instances come from _summaryViewModels and are reused. Each new result overwrites the
    /// TestResult of the shared instance.
    /// </summary>
    private ISummaryViewModel _summaryViewModel;
    private IScheduleExecution _scheduleExecution;

    private readonly ReadOnlyObservableCollection<ILogLineViewModel> _log;
    private readonly ObservableAsPropertyHelper<bool> _isScheduleExecuting;
    private ObservableAsPropertyHelper<bool> _showRetryButton;
    private ObservableAsPropertyHelper<bool> _showSaveReportButton;
    private ObservableAsPropertyHelper<bool> _showOpenStabilityCertificateButton;
    private string _reportSaveDirectory;
    private bool _showButtons;
    
    public ICommand CopyToClipboardCommand { get; }

    public ISummaryViewModel SummaryViewModel
    {
        get => _summaryViewModel;
        set => this.RaiseAndSetIfChanged(ref _summaryViewModel, value);
    }

    public IScheduleExecution ScheduleExecution
    {
        get => _scheduleExecution;
        private set => this.RaiseAndSetIfChanged(ref _scheduleExecution, value);
    }

    public ReadOnlyObservableCollection<ILogLineViewModel> Log => _log;
    public IScheduleExecutionStatusViewModel ScheduleExecutionStatusViewModel { get; }
    public bool IsScheduleExecuting => _isScheduleExecuting.Value;
    public string ReportSaveDirectory
    {
        get => _reportSaveDirectory;
        set => this.RaiseAndSetIfChanged(ref _reportSaveDirectory, value);
    }
    public bool ShowRetryButton => _showRetryButton.Value;
    public bool ShowSaveReportButton => _showSaveReportButton.Value;
    public bool ShowOpenStabilityCertificateButton => _showOpenStabilityCertificateButton.Value;
    public virtual string ReportFilterExtension => "png";
    public virtual string ReportFilterName => "OCCT Report";
    public ReactiveCommand<Unit, Unit> OpenStabilityCertificateCommand { get; }
    public ICommand RetryUploadCommand { get; }
    public ICommand StopCommand { get; }
    public ICommand GoBackCommand { get; }

    public bool ShowButtons
    {
        get => _showButtons;
        set => this.RaiseAndSetIfChanged(ref _showButtons, value);
    }

    /// <summary>
    /// Starts at MinValue so the first copy always passes the one-second throttle in
    /// CopyToClipboard.
    /// </summary>
    private DateTime _lastLogCopy = DateTime.MinValue;

    public ScheduleExecutionViewModel(
        Func<ILogLine, ILogLineViewModel> logLineViewModelFactory,
        Func<IScheduleExecution, IScheduleExecutionStatusViewModel> scheduleExecutionStatusViewModelFactory,
        KeyValuePair<Type, ISummaryViewModel>[] summaryViewModels,
        ITranslator translator,
        IScheduleExecution scheduleExecution,
        ISettings settings,
        IReportService reportService,
        IScheduleExecutionUploader scheduleExecutionUploader,
        ISoftwareLicense softwareLicense,
        IScheduleMachine scheduleMachine,
        bool showButtons
    ) : base(translator)
    {
        // Set through the property so the WhenAnyValue chains below observe this execution. The
        // setter is private, so outside code cannot replace it later.
        ScheduleExecution = scheduleExecution;
        _settings = settings;
        _reportService = reportService;
        _scheduleExecutionUploader = scheduleExecutionUploader;
        _softwareLicense = softwareLicense;
        _scheduleMachine = scheduleMachine;
        // ToDictionary throws ArgumentException if two pairs share the same Type key.
        _summaryViewModels = summaryViewModels
            .ToDictionary(x => x.Key, x => x.Value);
        ScheduleExecutionStatusViewModel = scheduleExecutionStatusViewModelFactory(scheduleExecution);
        
        // Recomputed on every State change and marshalled to the main thread before it becomes the
        // property value.
        _isScheduleExecuting = this.WhenAnyValue(
                x => x.ScheduleExecution.State,
                state => state.IsExecutingState()
            )
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .ToProperty(this, x => x.IsScheduleExecuting);
        
        // Shown only when the run is Finished or Aborted, its schedule type uploads after
        // execution, and an upload result exists that is not a success. While UploadResult is
        // still null, the button stays hidden.
        _showRetryButton = this.WhenAnyValue(
            x => x.ScheduleExecution.State,
            x => x.ScheduleExecution.Schedule,
            x => x._scheduleExecutionUploader.UploadResult,
            (state, schedule, uploadResult) =>
                state is TestMachineState.Finished or TestMachineState.Aborted &&
                schedule.ScheduleType.HasUploadAfterExecution() &&
                uploadResult != null &&
                !uploadResult.UploadStatus.IsSuccess()
        ).ToProperty(this, x => x.ShowRetryButton);

        // The inner condition reduces to !(U && A) || Custom, where U is HasUploadAfterExecution
        // and A is AllowSolronorUpload. For example, an uploading non-Custom schedule with A true
        // hides the button, while A false shows it. The setting is read only when state or
        // schedule emits.
        _showSaveReportButton = this.WhenAnyValue(
                x => x.ScheduleExecution.State,
                x => x.ScheduleExecution.Schedule,
                (state, schedule) =>
                    state is TestMachineState.Finished or TestMachineState.Aborted
                    && _softwareLicense.HasLicense
                    && (!(schedule.ScheduleType.HasUploadAfterExecution() &&
                          (!schedule.ScheduleType.HasUploadAfterExecution() || _settings.Values.AllowSolronorUpload)) ||
                        schedule.ScheduleType is OcctScheduleType.Custom)
            )
            .ToProperty(this, x => x.ShowSaveReportButton);
        
        // Requires Finished or Aborted, a OneTime or Custom schedule and a successful upload
        // result. This is the mirror of the retry condition, which needs a failed upload.
        _showOpenStabilityCertificateButton = this.WhenAnyValue(
            x => x.ScheduleExecution.State,
            x => x.ScheduleExecution.Schedule,
            x => x._scheduleExecutionUploader.UploadResult,
            (state, schedule, uploadResult) =>
                state is TestMachineState.Finished or TestMachineState.Aborted &&
                schedule.ScheduleType is OcctScheduleType.OneTime or OcctScheduleType.Custom &&
                uploadResult != null &&
                uploadResult.UploadStatus.IsSuccess()
        ).ToProperty(this, x => x.ShowOpenStabilityCertificateButton);

        // Subscribe logLines
        scheduleExecution.Log
            .ToObservableChangeSet()
            .Transform(logLineViewModelFactory)
            .Sort(SortExpressionComparer<ILogLineViewModel>.Ascending(l => l.Time))
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Bind(out _log)
            .Subscribe();

        // Subscribe summary updates
        this.WhenAnyValue(x => x.ScheduleExecution.CurrentSchedulePeriodExecution.Result)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(DisplaySummary);

        // Copy to clipboard command
        CopyToClipboardCommand = ReactiveCommand.CreateFromTask(CopyToClipboard);
        
        // WhenAnyValue emits the current value at once, so the first emission writes the loaded
        // path straight back. Every later edit to ReportSaveDirectory is persisted into settings.
        ReportSaveDirectory = _settings.Values.SaveReportPath;
        this.WhenAnyValue(x => x.ReportSaveDirectory)
            .Subscribe(value => settings.Values.SaveReportPath = value);
        
        OpenStabilityCertificateCommand = ReactiveCommand.Create(() =>
        {
            // The flag is checked again so a command fired while the button is hidden does
            // nothing.
            if (!ShowOpenStabilityCertificateButton)
                return;
            BrowserHelper.Open(_scheduleExecution.StabilityCertificateUrl);
        });
        
        RetryUploadCommand = ReactiveCommand.CreateFromTask(RetryUploadAsync);
        
        // Uses the constructor parameter, which is the same instance stored in _scheduleMachine.
        StopCommand = ReactiveCommand.CreateFromTask(async () =>
        {
            await scheduleMachine.StopAsync();
        });
        
        GoBackCommand = ReactiveCommand.Create(() =>
        {
            // Navigation is left to whoever listens for GoBackEventArgs on the global message bus.
            MessageBus.Current.SendMessage(new GoBackEventArgs());
        });
        
        ShowButtons = showButtons;
    }

    /// <summary>
    /// Null results return early, so the summary shown before stays in place.
    /// </summary>
    private void DisplaySummary(TestResult result)
    {
        if (result is null)
            return;

        var summary = _summaryViewModels[result.GetType()];
        // The result is assigned before the summary is exposed, so the view binds to an instance
        // that already holds the new result. For example, a CpuBenchmarkTestResult selects the
        // entry for typeof(CpuBenchmarkTestResult).
        summary.TestResult = result;
        SummaryViewModel = summary;
    }

    private async Task CopyToClipboard()
    {
        try
        {
            // Allows at most one copy per second. The timestamp is updated before the await, so a
            // second click during a slow copy is skipped.
            if (_lastLogCopy <= DateTime.Now.AddSeconds(-1))
            {
                _lastLogCopy = DateTime.Now;
                // Joins the lines in the time-sorted order of Log, one LogLine.ToString() per
                // line.
                await TextCopy.ClipboardService.SetTextAsync(string.Join(Environment.NewLine, Log.Select(l => l.LogLine.ToString())));
            }
        }
        catch (Exception e)
        {
            // The exception is printed and rethrown, so it still reaches the command's error
            // handling.
            Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Virtual so subclasses can change how the chosen file is written.
    /// </summary>
    public virtual void SaveReport(string file)
    {
        _reportService.Save(ScheduleExecution, file, true);
    }

    /// <summary>
    /// The retry goes through the schedule machine, not through the uploader directly.
    /// </summary>
    private async Task RetryUploadAsync()
    {
        await _scheduleMachine.RetryUploadAsync();
    }
}
