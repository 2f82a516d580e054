/*
 * Checks that each test-summary view model turns a test result object into the translated lines
 * its summary shows, built through a real Translator and a factory that makes SummaryLineViewModel
 * instances. Each test sets TestResult, lets the UI dispatcher run so the view model can rebuild
 * Lines, and compares the line texts in order. Two tests then change fields of the same result
 * object and check that the lines follow.
 */
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Localization;
using OcctCore.Models.Tests.CpuBench;
using OcctCore.Models.Tests.CpuOcct;
using OcctCore.Models.Tests.CpuOnlyOcct;
using OcctCore.Models.Tests.Gpu3d;
using OcctCore.Models.Tests.GpuUnreal;
using OcctCore.Models.Tests.Vram;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using OcctCoreGui.ViewModels.Execution.Summaries;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Xunit;

namespace OcctCoreGui.Tests;

public class SummaryViewModelTests
{
    /// <summary>
    /// One translator is shared by the tests and by every line the factory builds, so the expected
    /// strings are its translated texts rather than keys.
    /// </summary>
    private static readonly ITranslator Translator = new Translator();

    /// <summary>
    /// Handed to each summary as its line factory: the summary supplies the key and the highlight
    /// flag, and each line also receives the shared translator.
    /// </summary>
    private static ISummaryLineViewModel LineFactory(string key, bool highlighted) =>
        new SummaryLineViewModel(Translator, key, highlighted);

    private static string[] Lines(ISummaryViewModel summary)
    {
        // Queued UI-thread jobs run first, so Lines reflects the latest TestResult changes before
        // it is read.
        Dispatcher.UIThread.RunJobs();
        return summary.Lines.Select(l => l.Line).ToArray();
    }

    [AvaloniaFact]
    public void CpuSummary_ShowsItsResultAndFollowsTheCycles()
    {
        var result = new CpuOcctTestResult
        {
            DataSet = CpuOcctDataSet.Large, Mode = CpuOcctMode.Extreme, LoadType = CpuOcctLoadType.Variable,
            OcctInstructionSet = CpuOcctInstructionSet.Avx2, MemoryUsed = 2048, ThreadCount = 8, Cycle = 3
        };
        var summary = new CpuSummaryViewModel(Translator, LineFactory) { TestResult = result };

        Assert.Equal("CPU", summary.Title);
        // Seven lines in a fixed order: data set, mode, load type, instruction set, memory in MB,
        // thread count, then cycles.
        Assert.Equal(["Large data set", "Extreme mode", "Variable", "AVX2", "2048 MB", "8 thread(s)", "3 cycle(s)"], Lines(summary));

        // Cycle changes on the result already assigned, without setting TestResult again, and the
        // last line must follow once the dispatcher has run.
        result.Cycle = 4;
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("4 cycle(s)", summary.Lines[^1].Line);
    }

    [AvaloniaFact]
    public void CpuOnlySummary_ShowsItsResult()
    {
        var summary = new CpuOnlySummaryViewModel(Translator, LineFactory)
        {
            TestResult = new CpuOnlyOcctTestResult
            {
                Mode = CpuOcctMode.Normal, LoadType = CpuOcctLoadType.Steady,
                OcctInstructionSet = CpuOcctInstructionSet.Auto, MemoryUsed = 512, ThreadCount = 2, Cycle = 1
            }
        };

        Assert.Equal(["Normal mode", "Steady", "Auto", "512 MB", "2 thread(s)", "1 cycle(s)"], Lines(summary));
    }

    [AvaloniaFact]
    public void CpuBenchmarkSummary_ShowsItsResult()
    {
        // The third constructor argument is null here, and the two lines still come from Threads
        // and InstructionSet.
        var summary = new CpuBenchmarkSummaryViewModel(Translator, LineFactory, null)
        {
            TestResult = new CpuBenchmarkTestResult
                { Threads = CpuBenchmarkThreads.MultiThread, InstructionSet = CpuBenchmarkInstructionSet.Avx512 }
        };

        Assert.Equal(["Multi thread", "AVX-512"], Lines(summary));
    }

    [AvaloniaFact]
    public void Gpu3dStandardSummary_ShowsItsResult()
    {
        var summary = new Gpu3dStandardSummaryViewModel(Translator, LineFactory)
        {
            TestResult = new Gpu3dTestResult { Mode = Gpu3dMode.ErrorDetection, ShaderComplexity = 3, UsageLimit = 90 }
        };

        Assert.Equal(["Error detection", "Shader complexity 3", "90 %"], Lines(summary));
    }

    [AvaloniaFact]
    public void Gpu3dAdaptiveSummary_ShowsTheLinesOfTheIntensityType()
    {
        var result = new GpuUnrealTestResult
        {
            IntensityType = GpuUnrealIntensityType.Switch, SwitchFirstIntensity = 20, SwitchSecondIntensity = 80,
            SwitchInterval = 500
        };
        var summary = new Gpu3dAdaptiveSummaryViewModel(Translator, LineFactory) { TestResult = result };
        Assert.Equal(["Switch", "20 %", "80 %", "500 ms"], Lines(summary));

        // Switching the intensity type replaces the four switch lines with three steady ones; the
        // steady load shows as a bare number, without the percent sign the switch intensities
        // carry.
        result.IntensityType = GpuUnrealIntensityType.Steady;
        result.SteadyIntensityType = GpuUnrealSteadyIntensityType.SteadyHeavyIntensity;
        result.SteadyLoad = 70;
        // Lines runs the dispatcher jobs itself, so no separate RunJobs call is needed after these
        // changes.
        Assert.Equal(["Steady", "Heavy intensity", "70"], Lines(summary));
    }

    [AvaloniaFact]
    public void VramSummary_ShowsItsResult()
    {
        var summary = new VramSummaryViewModel(Translator, LineFactory)
        {
            TestResult = new VramTestResult { Cycle = 5, Memory = 4096 }
        };

        // Cycles come before memory here, the reverse of the CPU summaries' order.
        Assert.Equal(["5 cycle(s)", "4096 MB"], Lines(summary));
    }
}
