/*
 * Turns one schedule execution into display values for a status view. Each public property reads
 * an ObservableAsPropertyHelper that the constructor builds from a WhenAnyValue chain over the
 * execution, the view model's Language or the translator. The worst log line type drives the
 * indicator state, both ring brushes and the icon. Elapsed and total durations become formatted
 * text, and the schedule's periods decide the infinite flag. Error counts plus translations
 * produce the status label, and the current period's test type gives the test icon and a
 * translated title.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Models.Localization;
using OcctCore.Models.Tests;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Models.Icons;
using OcctCoreGui.TemplatedControls.Indicators;
using OcctCoreGui.Helpers;
using OcctCoreGui.Translations.Formatters;
using OcctCore.Helpers.Extensions;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution;

public class ScheduleExecutionStatusViewModel : ViewModelBase, IScheduleExecutionStatusViewModel
{
    /// <summary>
    /// Resolves brushes by resource key inside GetOuterRingBrush and GetInnerRingBrush, so it must
    /// be assigned before the constructor builds those pipelines.
    /// </summary>
    private readonly IThemeService _themeService;

    private readonly ObservableAsPropertyHelper<Brush> _innerRingBrush;
    private readonly ObservableAsPropertyHelper<bool> _isInfinite;
    private readonly ObservableAsPropertyHelper<bool> _isScheduleExecuting;
    private readonly ObservableAsPropertyHelper<Brush> _outerRingBrush;
    private readonly ObservableAsPropertyHelper<string> _elapsed;
    private readonly ObservableAsPropertyHelper<MaterialIconKind> _iconKind;
    private readonly ObservableAsPropertyHelper<string> _totalDuration;
    private    ObservableAsPropertyHelper<string> _statusLabel;
    private    ObservableAsPropertyHelper<OcctIconKind> _testIconKind;
    private    ObservableAsPropertyHelper<string> _testTitle;
    private ObservableAsPropertyHelper<StatusIndicatorState> _indicatorState;
    private ObservableAsPropertyHelper<bool> _isIndicatorAnimated;
    public IScheduleExecution ScheduleExecution { get; }
    public Brush InnerRingBrush => _innerRingBrush.Value;
    public bool IsInfinite => _isInfinite.Value;
    public bool IsScheduleExecuting => _isScheduleExecuting.Value;
    public Brush OuterRingBrush => _outerRingBrush.Value;
    public string Elapsed => _elapsed.Value;
    public MaterialIconKind IconKind => _iconKind.Value;
    public string TotalDuration => _totalDuration.Value;
    public string StatusLabel => _statusLabel.Value;
    public OcctIconKind TestIconKind => _testIconKind.Value;
    public string TestTitle => _testTitle.Value;
    public StatusIndicatorState IndicatorState => _indicatorState.Value;
    public bool IsIndicatorAnimated => _isIndicatorAnimated.Value;

    public ScheduleExecutionStatusViewModel(ITranslator translator, IScheduleExecution scheduleExecution, IThemeService themeService) : base(translator)
    {
        ScheduleExecution = scheduleExecution;
        _themeService = themeService;

        // Uses the same predicate as IsScheduleExecuting, but this chain has no ObserveOn, so it
        // updates on whichever thread raises the State change.
        _isIndicatorAnimated = this.WhenAnyValue(x => x.ScheduleExecution.State, state => state.IsExecutingState()).ToProperty(this, x => x.IsIndicatorAnimated);
        // Any type other than Ok, Error or Warning falls back to Ok here, whereas the brush and
        // icon helpers throw for such values.
        _indicatorState = this.WhenAnyValue(x => x.ScheduleExecution.MaxTestLogLineType).Select(maxTestLogLineType => maxTestLogLineType switch
        {
            TestLogLineType.Ok => StatusIndicatorState.Ok,
            TestLogLineType.Error => StatusIndicatorState.Error,
            TestLogLineType.Warning => StatusIndicatorState.Warning,
            _ => StatusIndicatorState.Ok
        }
        ).ToProperty(this, x => x.IndicatorState);
        // GetOuterRingBrush runs on the thread that raised the change, and only the resulting
        // brush is moved to the main thread scheduler.
        _outerRingBrush = this.WhenAnyValue(x => x.ScheduleExecution.MaxTestLogLineType, GetOuterRingBrush).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.OuterRingBrush);
        _innerRingBrush = this.WhenAnyValue(x => x.ScheduleExecution.MaxTestLogLineType, GetInnerRingBrush).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.InnerRingBrush);
        _iconKind = this.WhenAnyValue(x => x.ScheduleExecution.MaxTestLogLineType, GetIconKind).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.IconKind);
        // True only when a schedule exists and at least one period is a stability test marked
        // infinite. For example, one finite stability period plus one infinite non-stability
        // period gives false.
        _isInfinite = this.WhenAnyValue(x => x.ScheduleExecution.Schedule).Select(schedule => schedule is not null && schedule.Periods.Any(p => p.TestType.IsStability() && p.IsInfinite)).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.IsInfinite);
        // Elapsed is reformatted through TimeFormatter.Format on every change before being
        // marshalled to the main thread.
        _elapsed = this.WhenAnyValue(x => x.ScheduleExecution.Elapsed, TimeFormatter.Format).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.Elapsed);
        _totalDuration = this.WhenAnyValue(x => x.ScheduleExecution.TotalDuration, TimeFormatter.Format).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.TotalDuration);
        _isScheduleExecuting = this.WhenAnyValue(x => x.ScheduleExecution.State, state => state.IsExecutingState()).ObserveOn(RxSchedulers.MainThreadScheduler).ToProperty(this, x => x.IsScheduleExecuting);

        // Watches both error counts, Language and the two formatted translation values. The Where
        // filter drops emissions until both translations are non-empty, so StatusLabel keeps its
        // default until then.
        _statusLabel = this.WhenAnyValue(x => x.ScheduleExecution.Errors, x => x.ScheduleExecution.WheaErrors, x => x.Language, x => x._translator.Language.FormattedTranslations.ExecutionErrorsDetected.Value, x => x._translator.Language.FormattedTranslations.WheaErrorsDetected.Value)
            .Where(values    => !string.IsNullOrEmpty(values.Item4) && !string.IsNullOrEmpty(values.Item5))
            .Select(values   => {
                var (errors, wheaErrors, language, executionErrorsDetectedTranslation, wheaErrorsDetectedTranslation) = values;
                
                // Execution errors take precedence. With errors 2 and wheaErrors 5, the label is
                // the execution-errors text formatted with 2; the WHEA count appears only when
                // errors is 0.
                if (errors != 0)
                    return string.Format(executionErrorsDetectedTranslation, errors);
                if (wheaErrors != 0)
                    return string.Format(wheaErrorsDetectedTranslation, wheaErrors);
                // This entry is read once per emission rather than observed, so it refreshes only
                // when one of the five watched values changes.
                return language["Execution|||NoErrorsDetected"].Value;
            })
            .ToProperty(this, x => x.StatusLabel);

        _testIconKind = this.WhenAnyValue(x => x.ScheduleExecution.CurrentSchedulePeriodExecution.TestType)
            .Select(testType => testType.GetOcctIconKind())
            .ToProperty(this, x => x.TestIconKind);

        // Each language and test type pair becomes an observable of that translation entry's
        // Value. Switch keeps only the latest one, so the title follows language changes, period
        // changes and edits to the entry itself.
        _testTitle = this.WhenAnyValue(x => x.Language, x => x.ScheduleExecution.CurrentSchedulePeriodExecution.TestType, (language, testType) => language[testType.GetTranslatorKey()].WhenAnyValue(x => x.Value))
            .Switch()
            .ToProperty(this, x => x.TestTitle);
    }

    /// <summary>
    /// Color of outer ring of indicator, brush fill
    /// </summary>
    private Brush GetOuterRingBrush(TestLogLineType testLogLineType)
    {
        // Maps the worst log type to the full-strength theme brush. Any other value throws, so
        // MaxTestLogLineType must stay within these three when observed.
        return testLogLineType switch
        {
            TestLogLineType.Ok => _themeService.GetSolidColorBrush("OkColorBrush"),
            TestLogLineType.Warning => _themeService.GetSolidColorBrush("WarningColorBrush"),
            TestLogLineType.Error => _themeService.GetSolidColorBrush("ErrorColorBrush"),
            _ => throw new ArgumentOutOfRangeException(nameof(testLogLineType), testLogLineType, null)
        };
    }

    /// <summary>
    /// Color of inner ring of indicator, background
    /// </summary>
    private Brush GetInnerRingBrush(TestLogLineType testLogLineType)
    {
        // Picks the light variant of the same color family, so the background ring always matches
        // the outer ring's state.
        return testLogLineType switch
        {
            TestLogLineType.Ok => _themeService.GetSolidColorBrush("OkLightColorBrush"),
            TestLogLineType.Warning => _themeService.GetSolidColorBrush("WarningLightColorBrush"),
            TestLogLineType.Error => _themeService.GetSolidColorBrush("ErrorLightColorBrush"),
            _ => throw new ArgumentOutOfRangeException(nameof(testLogLineType), testLogLineType, null)
        };
    }
    
    /// <summary>
    /// Chooses the status icon from the same three log types and throws for anything else, like the
    /// brush helpers.
    /// </summary>
    private MaterialIconKind GetIconKind(TestLogLineType testLogLineType)
    {
        return testLogLineType switch
        {
            TestLogLineType.Ok => MaterialIconKind.EmoticonHappy,
            TestLogLineType.Warning => MaterialIconKind.Warning,
            TestLogLineType.Error => MaterialIconKind.Error,
            _ => throw new ArgumentOutOfRangeException(nameof(testLogLineType), testLogLineType, null)
        };
    }
}
