/*
 * Holds the observable state of one schedule run and of the periods started within it, with each
 * setter raising a ReactiveUI change notice. The log is exposed only as a read-only wrapper over a
 * private collection, so lines enter only through AddLine. AddLine also keeps the error count and
 * the worst line type current. Errors and MaxTestLogLineType have private setters, so AddLine is
 * the only way they change.
 */
using System.Collections.ObjectModel;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Models.Tests;
using ReactiveUI;

namespace OcctCore.Models.Schedule;

/// <summary>
///     One run of a schedule, changed by the ScheduleMachine on the main thread.
/// </summary>
public class ScheduleExecution : ReactiveObject, IScheduleExecution
{
    private readonly ObservableCollection<ILogLine> _log = new();
    private TestMachineState _state = TestMachineState.Starting;
    private ISchedulePeriodExecution _currentSchedulePeriodExecution;
    private TimeSpan _elapsed;
    /// <summary>
    /// Starts at Ok and is only ever raised by AddLine, never lowered.
    /// </summary>
    private TestLogLineType _maxTestLogLineType = TestLogLineType.Ok;
    private int _errors;
    private int _wheaErrors;
    private string _stabilityCertificateUrl;

    public ScheduleExecution(ScheduleDto schedule)
    {
        Schedule = schedule;
        Log = new ReadOnlyObservableCollection<ILogLine>(_log);
        // Only finite periods are summed, so an infinite period adds nothing: periods of 10 and 20
        // minutes plus an infinite one give 30 minutes, and an empty or all-infinite schedule
        // gives zero.
        TotalDuration = TimeSpan.FromTicks(schedule.Periods.Where(p => !p.IsInfinite).Sum(p => p.Duration.Ticks));
    }

    public ScheduleDto Schedule { get; }
    public ReadOnlyObservableCollection<ILogLine> Log { get; }
    public TimeSpan TotalDuration { get; }

    /// <summary>
    ///     The hardware (memory) errors the kernel reported since the start.
    /// </summary>
    public int WheaErrors
    {
        get => _wheaErrors;
        set => this.RaiseAndSetIfChanged(ref _wheaErrors, value);
    }

    /// <summary>
    ///     The periods started so far, in order.
    /// </summary>
    public List<ISchedulePeriodExecution> PeriodExecutions { get; } = new();

    public TestMachineState State
    {
        get => _state;
        set => this.RaiseAndSetIfChanged(ref _state, value);
    }

    public ISchedulePeriodExecution CurrentSchedulePeriodExecution
    {
        get => _currentSchedulePeriodExecution;
        set => this.RaiseAndSetIfChanged(ref _currentSchedulePeriodExecution, value);
    }

    public TimeSpan Elapsed
    {
        get => _elapsed;
        set => this.RaiseAndSetIfChanged(ref _elapsed, value);
    }

    public TestLogLineType MaxTestLogLineType
    {
        get => _maxTestLogLineType;
        private set => this.RaiseAndSetIfChanged(ref _maxTestLogLineType, value);
    }

    public int Errors
    {
        get => _errors;
        private set => this.RaiseAndSetIfChanged(ref _errors, value);
    }

    public string StabilityCertificateUrl
    {
        get => _stabilityCertificateUrl;
        set => this.RaiseAndSetIfChanged(ref _stabilityCertificateUrl, value);
    }

    /// <summary>
    ///     Adds a line; Warning and Error lines raise MaxTestLogLineType, Error lines count as errors.
    /// </summary>
    public void AddLine(ILogLine line)
    {
        _log.Add(line);
        if (line.Type == TestLogLineType.Error) Errors++;
        // The comparison uses the enum's numeric order, so a line replaces the current value only
        // when its type sorts after it; types other than Warning and Error never change it.
        if (line.Type is TestLogLineType.Warning or TestLogLineType.Error && line.Type > MaxTestLogLineType)
            MaxTestLogLineType = line.Type;
    }
}

/// <summary>
/// Pairs a period's test type with the result object its engine fills; it raises no change notices
/// of its own.
/// </summary>
public class SchedulePeriodExecution : ReactiveObject, ISchedulePeriodExecution
{
    public SchedulePeriodExecution(TestType testType, TestResult result)
    {
        TestType = testType;
        Result = result;
    }

    public TestType TestType { get; }
    public TestResult Result { get; }
}
