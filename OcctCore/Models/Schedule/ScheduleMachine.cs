/*
 * Drives schedule runs. StartAsync publishes a new ScheduleExecution and hands its periods to a
 * background task, which runs them one after another on an engine taken from the factory for each
 * test type. A one-second timer refreshes the elapsed time and the kernel memory error delta while
 * the run goes on. StopAsync cancels a shared token, which ends the current period and skips the
 * rest, and then waits for the task. After the run, schedule kinds that upload do so when the
 * settings allow it.
 */
using System.Diagnostics;
using System.Reactive.Concurrency;
using Newtonsoft.Json.Linq;
using OcctCore.Dto.Schedule;
using OcctCore.Helpers;
using OcctCore.Helpers.Extensions;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Models.Tests;
using OcctCore.Interfaces.Services.TestServerCommunication;
using OcctCore.Models.SysInfo.Linux;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.Combined;
using OcctCore.Models.Tests.CpuBench;
using OcctCore.Models.Tests.CpuOcct;
using OcctCore.Models.Tests.CpuOnlyOcct;
using OcctCore.Models.Tests.Gpu3d;
using OcctCore.Models.Tests.GpuOcct;
using OcctCore.Models.Tests.GpuUnreal;
using OcctCore.Models.Tests.LatencyBandwidthBench;
using OcctCore.Models.Tests.Vram;
using ReactiveUI;

namespace OcctCore.Models.Schedule;

/// <summary>
///     Runs a schedule's periods in order in the background, each on the stress engine made for its test type.
///     Every change of the execution and its results, and the notice of a new execution, happens on RxApp's main
///     thread scheduler.
/// </summary>
public class ScheduleMachine : ReactiveObject, IScheduleMachine
{
    private readonly ITranslator _translator;
    private readonly ISettings _settings;
    private readonly IScheduleExecutionUploader _uploader;
    private readonly Func<TestType, ITestEngine> _engineFactory;
    private readonly string _root;
    /// <summary>
    /// Post takes this lock around every action, so no two posted changes run at once.
    /// </summary>
    private readonly object _gate = new();
    private ScheduleExecution _execution;
    /// <summary>
    /// Replaced on every StartAsync, so StopAsync cancels only the latest run.
    /// </summary>
    private CancellationTokenSource _stop;
    private Task _run = Task.CompletedTask;

    public ScheduleMachine(ITranslator translator, ISettings settings, IScheduleExecutionUploader uploader,
        Func<TestType, ITestEngine> engineFactory, string root = "/")
    {
        _root = root;
        _translator = translator;
        _settings = settings;
        _uploader = uploader;
        _engineFactory = engineFactory;
    }

    public IScheduleExecution Execution => _execution;

    /// <summary>
    ///     Starts a new execution of the schedule and returns once it runs in the background.
    /// </summary>
    public Task StartAsync(ScheduleDto schedule)
    {
        var execution = new ScheduleExecution(schedule);
        var clock = Stopwatch.StartNew();
        _stop = new CancellationTokenSource();
        _execution = execution;
        Post(() => this.RaisePropertyChanged(nameof(Execution)));
        AddLine(execution, clock, TestLogLineType.Info, string.Empty,
            $"Schedule started: {schedule.Periods.Count} test(s)", "Started");
        var stop = _stop.Token;
        // Task.Run moves the whole run off the caller's thread, and the returned task is already
        // complete, so callers never wait for the schedule itself.
        _run = Task.Run(() => RunAsync(execution, clock, stop));
        return Task.CompletedTask;
    }

    /// <summary>
    ///     Stops the running execution and waits for its end.
    /// </summary>
    public async Task StopAsync()
    {
        var execution = _execution;
        // Comparing with true treats a null execution, meaning nothing was ever started, as not
        // executing.
        if (execution?.State.IsExecutingState() != true) return;
        // The state change is queued rather than awaited, so cancellation follows at once;
        // RunAsync later posts Aborted.
        Post(() => execution.State = TestMachineState.Stopping);
        _stop.Cancel();
        // Completes only after RunAsync has posted its final state and finished any upload.
        await _run;
    }

    /// <summary>
    /// Uploads the latest execution again, whatever the schedule type or the upload setting.
    /// </summary>
    public Task RetryUploadAsync() => UploadAsync(_execution);

    private async Task RunAsync(ScheduleExecution execution, Stopwatch clock, CancellationToken stop)
    {
        // Hardware errors: the rise of the kernel's memory error counts since the start.
        var edacErrors = SysFs.ReadEdacErrors(_root);
        // The timer first fires after one second and then every second on a thread-pool thread. It
        // reads the counters there and posts only the assignments. For example, a baseline of 4
        // and a current count of 6 show 2 errors, and counts below the baseline give a negative
        // value.
        var timer = new Timer(_ =>
        {
            var wheaErrors = (int)(SysFs.ReadEdacErrors(_root) - edacErrors);
            Post(() =>
            {
                execution.Elapsed = clock.Elapsed;
                execution.WheaErrors = wheaErrors;
            });
        }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        Post(() => execution.State = TestMachineState.Running);
        foreach (var period in execution.Schedule.Periods)
        {
            // Checked before each period, so a stop during one period skips all later ones.
            if (stop.IsCancellationRequested) break;
            await RunPeriodAsync(execution, clock, period, stop);
        }

        // DisposeAsync waits for a tick that is already running, so its reads finish before the
        // final lines are posted.
        await timer.DisposeAsync();
        // Only the token is checked here, so a stop at any point, even during the last period,
        // counts as aborted.
        var aborted = stop.IsCancellationRequested;
        if (aborted)
            AddLine(execution, clock, TestLogLineType.Warning, string.Empty, "Schedule stopped by the user", "Stopped");
        else
            AddLine(execution, clock, TestLogLineType.Info, string.Empty, "Schedule finished", "Finished");
        await Post(() =>
        {
            execution.Elapsed = clock.Elapsed;
            execution.State = aborted ? TestMachineState.Aborted : TestMachineState.Finished;
        });

        // A failed upload changes nothing here and can be repeated through RetryUploadAsync.
        if (execution.Schedule.ScheduleType.HasUploadAfterExecution() && _settings.Values.AllowSolronorUpload)
            await UploadAsync(execution);
    }

    private async Task RunPeriodAsync(ScheduleExecution execution, Stopwatch clock, SchedulePeriodDto period,
        CancellationToken stop)
    {
        var testName = _translator.Language[period.TestType.GetTranslatorKey()].Value;
        // A ThreadCount setting that is missing, null or 0 means every logical processor; for
        // example, 0 on a 16-thread machine gives 16.
        var threadCount = period.Settings.Value<int?>("ThreadCount") ?? 0;
        if (threadCount == 0) threadCount = Environment.ProcessorCount;
        // The count passed here comes before the single-thread override below, so the result's own
        // ThreadCount keeps the full count.
        var result = CreateResult(period, threadCount);
        if (result is CpuBenchmarkTestResult { Threads: CpuBenchmarkThreads.SingleThread }) threadCount = 1;
        var periodExecution = new SchedulePeriodExecution(period.TestType, result);
        Post(() =>
        {
            execution.PeriodExecutions.Add(periodExecution);
            execution.CurrentSchedulePeriodExecution = periodExecution;
        });
        AddLine(execution, clock, TestLogLineType.Info, testName,
            period.IsInfinite
                ? $"Test started on {threadCount} thread(s), runs until stopped"
                : $"Test started on {threadCount} thread(s) for {Formatters.TimeFormatter(period.Duration)}",
            "Started");

        // Linked to the run's token, so either a user stop or the period's own duration ends the
        // engine; an infinite period ends only on a stop.
        using var periodEnd = CancellationTokenSource.CreateLinkedTokenSource(stop);
        if (!period.IsInfinite) periodEnd.CancelAfter(period.Duration);
        // The factory is called once per period, and every error the engine reports becomes an
        // Error line, which also raises the execution's error count.
        await _engineFactory(period.TestType).RunAsync(result, threadCount,
            error => AddLine(execution, clock, TestLogLineType.Error, testName, error, "Error"), periodEnd.Token);

        var time = clock.Elapsed;
        // Built on the main thread, after the engine's last cycle count.
        Post(() => execution.AddLine(new LogLine
        {
            Time = time, Type = TestLogLineType.Info, TestNameStr = testName, CondensedLineStr = "Ended",
            LineStr = result is null ? "Test ended" : $"Test ended after {result.Cycle} cycle(s)"
        }));
    }

    /// <summary>
    ///     The result of the period's test type, filled from its settings (null for drive tests).
    /// </summary>
    private static TestResult CreateResult(SchedulePeriodDto period, int threadCount)
    {
        // Several test types share one result class, and any unlisted type skips all the settings
        // work below.
        TestResult result = period.TestType switch
        {
            TestType.CPU_SSE or TestType.CPU_AVX or TestType.CPU_AVX2 => new CpuOcctTestResult(),
            TestType.OCCT_CPU_LINPACK => new CpuOnlyOcctTestResult(),
            TestType.OCCT_LINPACK => new CpuBenchmarkTestResult(),
            TestType.RAM => new LatencyBandwidthBenchmarkTestResult(),
            TestType.OCCT_GPU3D or TestType.GPU_3D => new Gpu3dTestResult(),
            TestType.GPU_FURMARK => new GpuUnrealTestResult(),
            TestType.GPU_CUDA => new GpuComputeTestResult(),
            TestType.OCCT_VRAM or TestType.GPU_MEMORY => new VramTestResult(),
            TestType.OCCT_COMBINED or TestType.POWER_SUPPLY => new CombinedTestResult(),
            _ => null
        };
        if (result is null) return null;

        // Works on a clone, so adding ThreadCount leaves the schedule's own settings untouched.
        var settings = (JObject)period.Settings.DeepClone();
        settings["ThreadCount"] = threadCount;
        // Each setting whose name matches a writable public property of the result is converted to
        // that property's type and set, and other names are ignored; for example, a "Duration" key
        // on a result without Duration is skipped.
        foreach (var (name, value) in settings)
        {
            var property = result.GetType().GetProperty(name);
            if (property?.CanWrite == true) property.SetValue(result, value.ToObject(property.PropertyType));
        }

        // The instruction set comes from the test type, not from the settings, and overrides any
        // setting of the same name because it is assigned last; any type other than SSE and AVX
        // gives AVX2.
        if (result is CpuOcctTestResult cpu)
            cpu.OcctInstructionSet = period.TestType switch
            {
                TestType.CPU_SSE => CpuOcctInstructionSet.Sse,
                TestType.CPU_AVX => CpuOcctInstructionSet.Avx,
                _ => CpuOcctInstructionSet.Avx2
            };
        return result;
    }

    private async Task UploadAsync(ScheduleExecution execution)
    {
        var result = await _uploader.UploadAsync(execution);
        if (result.UploadStatus.IsSuccess()) Post(() => execution.StabilityCertificateUrl = result.CertificateUrl);
    }

    private void AddLine(ScheduleExecution execution, Stopwatch clock, TestLogLineType type, string testName,
        string line, string condensedLine)
    {
        // The time is read on the calling thread before posting, so it marks when the line was
        // produced, not when the main thread adds it.
        var time = clock.Elapsed;
        Post(() => execution.AddLine(new LogLine
        {
            Time = time, Type = type, TestNameStr = testName, LineStr = line, CondensedLineStr = condensedLine
        }));
    }

    /// <summary>
    ///     Runs the action on the main thread scheduler; the task completes once it has run.
    /// </summary>
    private Task Post(Action action)
    {
        // RunContinuationsAsynchronously stops awaiting code from resuming inline inside the
        // scheduled action on the main thread.
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        RxApp.MainThreadScheduler.Schedule(() =>
        {
            // If the action throws, SetResult is never reached and the returned task never
            // completes.
            lock (_gate) action();
            done.SetResult();
        });
        return done.Task;
    }
}
