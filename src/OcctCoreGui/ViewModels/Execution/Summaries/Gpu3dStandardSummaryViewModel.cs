/*
 * Builds the summary for the standard GPU 3D test from a Gpu3dTestResult. A typed copy of
 * TestResult feeds three WhenAnyValue pipelines that format the mode, shader complexity and usage
 * limit onto summary lines on the main thread. The three lines are added to the shared list once,
 * in a fixed order, and only their values change afterwards.
 */
using System;
using System.Reactive.Linq;
using DynamicData.Binding;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.Gpu3d;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class Gpu3dStandardSummaryViewModel : SummaryViewModelBase
{
    private Gpu3dTestResult _gpu3dTestResult;
    public Gpu3dTestResult Gpu3dTestResult
    {
        get => _gpu3dTestResult;
        set => this.RaiseAndSetIfChanged(ref _gpu3dTestResult, value);
    }

    public Gpu3dStandardSummaryViewModel(ITranslator translator,
        Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory) : base(translator,
        "TestNames|||3dStandard")
    {
        // Other result types are ignored, so the nested chains below only start producing once a
        // matching result has been set.
        this.WhenAnyValue(x => x.TestResult)
            .Subscribe(testResult =>
            {
                if (testResult is not Gpu3dTestResult gpu3dTestResult)
                    return;
                Gpu3dTestResult = gpu3dTestResult;
            });

        var errorDetectionLine = summaryLineViewModelFactory("Summary|||Default", false);
        // Any mode other than ErrorDetection shows the no-error-detection text; LanguageName is in
        // the chain so the text follows a language switch.
        this.WhenAnyValue(x => x.Gpu3dTestResult.Mode, x => x._translator.LanguageName,
                (mode, _) => _translator.Language[mode == Gpu3dMode.ErrorDetection ? "Summary|||ErrorDetection" : "Summary|||NoErrorDetection"].Value)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(mode => errorDetectionLine.Value = mode);
        var shaderComplexityLine =
            summaryLineViewModelFactory("Summary|||ShaderComplexity", false);
        this.WhenAnyValue(x => x.Gpu3dTestResult.ShaderComplexity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(shComp => shaderComplexityLine.Value = shComp.ToString());
        var usageLimitLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.Gpu3dTestResult.UsageLimit)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(usageLimit => usageLimitLine.Value = Formatters.UsageFormatter(usageLimit));

        // Added once and never cleared, since the set of lines does not depend on the result.
        this._linesList.Edit(lines =>
        {
            lines.Add(errorDetectionLine);
            lines.Add(shaderComplexityLine);
            lines.Add(usageLimitLine);
        });
    }
}
