/*
 * Summary for the latency and bandwidth benchmark. It keeps a typed copy of the base TestResult
 * only when that result is a LatencyBandwidthBenchmarkTestResult, and it adds no lines to the list
 * here.
 */
using System;
using System.Reactive.Linq;
using DynamicData.Binding;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.LatencyBandwidthBench;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class LatencyBenchmarkSummaryViewModel : SummaryViewModelBase
{
    private LatencyBandwidthBenchmarkTestResult _latencyBandwidthBenchmarkTestResult;
    public LatencyBandwidthBenchmarkTestResult LatencyBandwidthBenchmarkTestResult
    {
        get => _latencyBandwidthBenchmarkTestResult;
        set => this.RaiseAndSetIfChanged(ref _latencyBandwidthBenchmarkTestResult, value);
    }

    public LatencyBenchmarkSummaryViewModel(ITranslator translator, Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory) : base(translator, "TestNames|||LatencyBenchmark")
    {
        // Other result types are ignored and leave the previous typed result in place; the setter
        // notifies only when the instance differs.
        this.WhenAnyValue(x => x.TestResult)
            .Subscribe(testResult =>
            {
                if (testResult is not LatencyBandwidthBenchmarkTestResult latencyBandwidthBenchmarkTestResult)
                    return;
                LatencyBandwidthBenchmarkTestResult = latencyBandwidthBenchmarkTestResult;
            });
    }
}
