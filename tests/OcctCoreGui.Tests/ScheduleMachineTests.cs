using Newtonsoft.Json.Linq;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Models.Tests;
using OcctCore.Models.Localization;
using OcctCore.Models.Schedule;
using OcctCore.Models.Settings;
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
using OcctCore.Services.Report;
using OcctCore.Services.TestServerCommunication;
using ReactiveUI;
using SkiaSharp;
using WebApi;
using Avalonia.Headless.XUnit;
using Xunit;

namespace OcctCoreGui.Tests;

public class ScheduleMachineTests
{
    private static readonly ITranslator Translator = new Translator();

    private sealed class TestSettings : ISettings
    {
        public SettingsValues Values { get; } = new();
    }

    private sealed class DelegateEngine(Func<TestResult, int, Action<string>, CancellationToken, Task> run) : ITestEngine
    {
        public Task RunAsync(TestResult result, int threadCount, Action<string> reportError, CancellationToken token) =>
            run(result, threadCount, reportError, token);
    }

    private static ScheduleDto Schedule(OcctScheduleType type, params SchedulePeriodDto[] periods) =>
        new() { ScheduleType = type, Periods = periods.ToList() };

    private static SchedulePeriodDto Period(TestType testType, double seconds, bool isInfinite = false, string settings = "{}") =>
        new() { TestType = testType, Duration = TimeSpan.FromSeconds(seconds), IsInfinite = isInfinite, Settings = JObject.Parse(settings) };

    private static ScheduleMachine Machine(ISettings settings, Func<TestType, ITestEngine> engineFactory,
        ScheduleExecutionUploader uploader = null) =>
        new(Translator, settings, uploader ?? new ScheduleExecutionUploader(), engineFactory);

    private static async Task Until(Func<bool> condition)
    {
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "timed out");
            await Task.Delay(20);
        }
    }

    [AvaloniaFact]
    public async Task Schedule_RunsItsPeriodsOnTheStressEngine_ToFinished()
    {
        var settings = new TestSettings();
        settings.Values.AllowSolronorUpload = true; // a custom schedule uploads nothing all the same
        var uploader = new ScheduleExecutionUploader();
        var machine = Machine(settings, _ => new StressEngine(), uploader);
        var states = new List<TestMachineState>();
        machine.WhenAnyValue(x => x.Execution.State).Subscribe(states.Add);

        await machine.StartAsync(Schedule(OcctScheduleType.Custom,
            Period(TestType.CPU_AVX2, 0.6, settings: """{ "ThreadCount": 2 }"""), Period(TestType.OCCT_VRAM, 0.6)));
        var execution = (ScheduleExecution)machine.Execution;
        await Until(() => execution.State == TestMachineState.Finished);

        Assert.Equal([TestMachineState.Starting, TestMachineState.Running, TestMachineState.Finished], states);
        Assert.Equal(TimeSpan.FromSeconds(1.2), execution.TotalDuration);
        Assert.True(execution.Elapsed >= execution.TotalDuration);
        Assert.Equal([TestType.CPU_AVX2, TestType.OCCT_VRAM], execution.PeriodExecutions.Select(p => p.TestType));
        Assert.All(execution.PeriodExecutions, p => Assert.True(p.Result.Cycle > 0));
        Assert.True(((CpuOcctTestResult)execution.PeriodExecutions[0].Result).MemoryUsed > 0);
        Assert.Equal(TestType.OCCT_VRAM, execution.CurrentSchedulePeriodExecution.TestType);
        Assert.Equal(
            [("", "Started"), ("CPU", "Started"), ("CPU", "Ended"), ("VRAM", "Started"), ("VRAM", "Ended"), ("", "Finished")],
            execution.Log.Select(l => (l.TestNameStr, l.CondensedLineStr)));
        Assert.All(execution.Log, l => Assert.Equal(TestLogLineType.Info, l.Type));
        Assert.Equal($"Test ended after {execution.PeriodExecutions[0].Result.Cycle} cycle(s)", execution.Log[2].LineStr);
        Assert.Matches(@"^\d\d:\d\d:\d\d CPU - Test ended after \d+ cycle\(s\)$", execution.Log[2].ToString());
        Assert.Equal((TestLogLineType.Ok, 0, 0), (execution.MaxTestLogLineType, execution.Errors, execution.WheaErrors));
        Assert.Null(uploader.UploadResult);
    }

    [AvaloniaFact]
    public async Task Stop_AbortsAnInfinitePeriod_AndSkipsTheRest()
    {
        var machine = Machine(new TestSettings(), _ => new StressEngine());
        var states = new List<TestMachineState>();
        machine.WhenAnyValue(x => x.Execution.State).Subscribe(states.Add);

        await machine.StartAsync(Schedule(OcctScheduleType.Custom,
            Period(TestType.CPU_SSE, 0.1, isInfinite: true), Period(TestType.RAM, 0.1)));
        var execution = machine.Execution;
        await Until(() => execution.Elapsed >= TimeSpan.FromSeconds(1)); // updated while running

        Assert.Equal(TestMachineState.Running, execution.State);
        Assert.Equal(TestType.CPU_SSE, execution.CurrentSchedulePeriodExecution.TestType);
        Assert.Equal(TimeSpan.FromSeconds(0.1), execution.TotalDuration); // the infinite period counts for nothing

        await machine.StopAsync();

        Assert.Equal([TestMachineState.Starting, TestMachineState.Running, TestMachineState.Stopping, TestMachineState.Aborted], states);
        Assert.Equal(["Started", "Started", "Ended", "Stopped"], execution.Log.Select(l => l.CondensedLineStr));
        Assert.Equal(TestLogLineType.Warning, execution.Log[^1].Type);
        Assert.Equal(TestLogLineType.Warning, execution.MaxTestLogLineType);
        Assert.True(execution.CurrentSchedulePeriodExecution.Result.Cycle > 0);

        // Started and stopped at once off the UI thread: the stop reaches the new run.
        await Task.Run(async () =>
        {
            await machine.StartAsync(Schedule(OcctScheduleType.Custom, Period(TestType.CPU_SSE, 0.1, isInfinite: true)));
            await machine.StopAsync();
        });
        Assert.Equal(TestMachineState.Aborted, machine.Execution.State);
    }

    [AvaloniaFact]
    public async Task EngineErrors_AreLoggedAndCounted_AndAStopDoesNotLowerTheLevel()
    {
        var machine = Machine(new TestSettings(), _ => new DelegateEngine(async (_, _, reportError, token) =>
        {
            reportError("Checksum mismatch");
            reportError("Checksum mismatch again");
            await Task.Delay(Timeout.Infinite, token).ContinueWith(_ => { });
        }));

        await machine.StartAsync(Schedule(OcctScheduleType.Custom, Period(TestType.POWER_SUPPLY, 0, isInfinite: true)));
        var execution = machine.Execution;
        await Until(() => execution.Errors == 2);
        await machine.StopAsync();

        var errors = execution.Log.Where(l => l.Type == TestLogLineType.Error).ToArray();
        Assert.Equal(["Checksum mismatch", "Checksum mismatch again"], errors.Select(l => l.LineStr));
        Assert.All(errors, l => Assert.Equal("Combined", l.TestNameStr));
        Assert.Equal(TestLogLineType.Error, execution.MaxTestLogLineType);
        Assert.Equal(TestMachineState.Aborted, execution.State);
    }

    [AvaloniaFact]
    public async Task EachTestType_GetsItsResult_FilledFromTheSettings()
    {
        var runs = new List<(TestResult Result, int ThreadCount)>();
        var machine = Machine(new TestSettings(), _ => new DelegateEngine((result, threadCount, _, _) =>
        {
            runs.Add((result, threadCount));
            return Task.CompletedTask;
        }));
        (TestType TestType, Type ResultType, string Settings)[] table =
        [
            (TestType.CPU_SSE, typeof(CpuOcctTestResult), """{ "ThreadCount": 0, "DataSet": "Large", "Mode": "Extreme", "LoadType": "Variable" }"""),
            (TestType.CPU_AVX, typeof(CpuOcctTestResult), "{}"),
            (TestType.CPU_AVX2, typeof(CpuOcctTestResult), """{ "ThreadCount": 3 }"""),
            (TestType.OCCT_CPU_LINPACK, typeof(CpuOnlyOcctTestResult), """{ "OcctInstructionSet": "Avx512" }"""),
            (TestType.OCCT_LINPACK, typeof(CpuBenchmarkTestResult), """{ "Threads": "SingleThread", "InstructionSet": "Avx" }"""),
            (TestType.RAM, typeof(LatencyBandwidthBenchmarkTestResult), "{}"),
            (TestType.OCCT_GPU3D, typeof(Gpu3dTestResult), "{}"),
            (TestType.GPU_3D, typeof(Gpu3dTestResult), """{ "Mode": "NoErrorDetection", "ShaderComplexity": 3 }"""),
            (TestType.GPU_FURMARK, typeof(GpuUnrealTestResult), """{ "IntensityType": "Switch", "VariableIntensityIncreaseInterval": "00:00:05" }"""),
            (TestType.GPU_CUDA, typeof(GpuComputeTestResult), "{}"),
            (TestType.OCCT_VRAM, typeof(VramTestResult), "{}"),
            (TestType.GPU_MEMORY, typeof(VramTestResult), """{ "Memory": 512 }"""),
            (TestType.OCCT_COMBINED, typeof(CombinedTestResult), "{}"),
            (TestType.POWER_SUPPLY, typeof(CombinedTestResult), "{}"),
            (TestType.DRIVE, null, "{}"),
            (TestType.DRIVE_PATTERN, null, "{}"),
            (TestType.OCCT_LINPACK, typeof(CpuBenchmarkTestResult), """{ "Threads": "MultiThread" }""")
        ];

        await machine.StartAsync(Schedule(OcctScheduleType.Custom, table.Select(t => Period(t.TestType, 0, settings: t.Settings)).ToArray()));
        await Until(() => machine.Execution.State == TestMachineState.Finished);

        Assert.Equal(table.Select(t => t.ResultType), runs.Select(r => r.Result?.GetType()));
        Assert.Equal(Enum.GetValues<TestType>().Length, table.Select(t => t.TestType).Distinct().Count());
        var sse = (CpuOcctTestResult)runs[0].Result;
        Assert.Equal((CpuOcctInstructionSet.Sse, Environment.ProcessorCount, CpuOcctDataSet.Large, CpuOcctMode.Extreme, CpuOcctLoadType.Variable),
            (sse.OcctInstructionSet, sse.ThreadCount, sse.DataSet, sse.Mode, sse.LoadType));
        Assert.Equal(Environment.ProcessorCount, runs[0].ThreadCount);
        Assert.Equal(CpuOcctInstructionSet.Avx, ((CpuOcctTestResult)runs[1].Result).OcctInstructionSet);
        Assert.Equal((CpuOcctInstructionSet.Avx2, 3, 3), (((CpuOcctTestResult)runs[2].Result).OcctInstructionSet, ((CpuOcctTestResult)runs[2].Result).ThreadCount, runs[2].ThreadCount));
        Assert.Equal(CpuOcctInstructionSet.Avx512, ((CpuOnlyOcctTestResult)runs[3].Result).OcctInstructionSet);
        Assert.Equal((CpuBenchmarkThreads.SingleThread, CpuBenchmarkInstructionSet.Avx),
            (((CpuBenchmarkTestResult)runs[4].Result).Threads, ((CpuBenchmarkTestResult)runs[4].Result).InstructionSet));
        Assert.Equal((1, Environment.ProcessorCount), (runs[4].ThreadCount, runs[16].ThreadCount));
        Assert.Equal((Gpu3dMode.NoErrorDetection, 3), (((Gpu3dTestResult)runs[7].Result).Mode, ((Gpu3dTestResult)runs[7].Result).ShaderComplexity));
        Assert.Equal((GpuUnrealIntensityType.Switch, TimeSpan.FromSeconds(5)),
            (((GpuUnrealTestResult)runs[8].Result).IntensityType, ((GpuUnrealTestResult)runs[8].Result).VariableIntensityIncreaseInterval));
        Assert.Equal(512, ((VramTestResult)runs[11].Result).Memory);
        Assert.Equal(["Test ended", "Test ended"], machine.Execution.Log.Where(l => l.TestNameStr == "Drive" && l.CondensedLineStr == "Ended").Select(l => l.LineStr));
    }

    [AvaloniaFact]
    public void Report_IsAPng_AndIsNotOverwrittenUnlessAsked()
    {
        var execution = new ScheduleExecution(Schedule(OcctScheduleType.Custom, Period(TestType.CPU_AVX, 30), Period(TestType.RAM, 0, isInfinite: true)));
        execution.AddLine(new LogLine { Type = TestLogLineType.Info, LineStr = "Schedule started", CondensedLineStr = "Started" });
        execution.AddLine(new LogLine { Time = TimeSpan.FromSeconds(2), Type = TestLogLineType.Error, TestNameStr = "CPU", LineStr = "Checksum mismatch", CondensedLineStr = "Error" });
        var file = Path.Combine(Path.GetTempPath(), $"occt-report-{Guid.NewGuid()}.png");
        try
        {
            var report = new ReportService(Translator);
            report.Save(execution, file, false);

            using (var bitmap = SKBitmap.Decode(file))
            {
                Assert.NotNull(bitmap);
                Assert.True(bitmap.Width > 0 && bitmap.Height > 0);
            }

            File.WriteAllText(file, "kept");
            Assert.Throws<IOException>(() => report.Save(execution, file, false));
            Assert.Equal("kept", File.ReadAllText(file));
            report.Save(execution, file, true);
            Assert.NotNull(SKBitmap.Decode(file));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [AvaloniaFact]
    public async Task Upload_SetsTheCertificateUrl_ThatShowsTheResult()
    {
        var port = TestApp.WebApiPort;
        using var server = new WebApiServer(port, "1.0.0", null);
        server.Start();
        var settings = new TestSettings();
        settings.Values.AllowSolronorUpload = true;
        var uploader = new ScheduleExecutionUploader();
        var machine = Machine(settings, _ => new DelegateEngine((result, _, _, _) =>
        {
            result.Cycle = 7;
            return Task.CompletedTask;
        }), uploader);

        await machine.StartAsync(Schedule(OcctScheduleType.OneTime, Period(TestType.CPU_AVX, 0)));
        var execution = machine.Execution;
        await Until(() => execution.StabilityCertificateUrl != null);

        Assert.StartsWith($"http://127.0.0.1:{port}/certificate/", execution.StabilityCertificateUrl);
        Assert.Equal(UploadStatus.Success, uploader.UploadResult.UploadStatus);
        var certificate = JObject.Parse(await new HttpClient().GetStringAsync(execution.StabilityCertificateUrl));
        Assert.Equal(("OneTime", "Finished", "CPU_AVX", 7),
            ((string)certificate["scheduleType"], (string)certificate["state"], (string)certificate["tests"]![0]!["testType"], (int)certificate["tests"][0]["cycles"]));
    }

    [AvaloniaFact]
    public async Task Upload_WaitsForTheSetting_FailsWithoutServer_AndARetrySucceeds()
    {
        var port = TestApp.WebApiPort;
        var settings = new TestSettings();
        var uploader = new ScheduleExecutionUploader();
        var machine = Machine(settings, _ => new DelegateEngine((_, _, _, _) => Task.CompletedTask), uploader);
        var schedule = Schedule(OcctScheduleType.StabilityCertificate, Period(TestType.CPU_AVX2, 0));

        await machine.StartAsync(schedule);
        await Until(() => machine.Execution.State == TestMachineState.Finished);
        await Task.Delay(200);
        Assert.Null(uploader.UploadResult); // upload not allowed

        settings.Values.AllowSolronorUpload = true;
        await machine.StartAsync(schedule);
        await Until(() => uploader.UploadResult != null);
        Assert.Equal(UploadStatus.Failed, uploader.UploadResult.UploadStatus);
        Assert.Null(machine.Execution.StabilityCertificateUrl);

        using var server = new WebApiServer(port, "1.0.0", null);
        server.Start();
        await machine.RetryUploadAsync();

        Assert.Equal(UploadStatus.Success, uploader.UploadResult.UploadStatus);
        Assert.StartsWith($"http://127.0.0.1:{port}/certificate/", machine.Execution.StabilityCertificateUrl);
    }
}
