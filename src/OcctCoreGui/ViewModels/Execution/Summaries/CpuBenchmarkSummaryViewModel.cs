/*
 * Builds a two-line summary for CPU benchmark results. When the base TestResult becomes a
 * CpuBenchmarkTestResult, it is copied into a typed property. Two pipelines watch that property
 * and the translator's LanguageName, then write translated thread and instruction-set text into
 * the lines on the main thread. Results of other types are ignored, leaving the lines as they
 * were.
 */
using System.Reactive.Linq;
using DynamicData;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Models.Tests.CpuBench;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class CpuBenchmarkSummaryViewModel : SummaryViewModelBase
{
    private CpuBenchmarkTestResult _cpuBenchmarkTestResult;

    public CpuBenchmarkSummaryViewModel(ITranslator translator,
        Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory, ISysInfo sysInfo) : base(translator, "TestNames|||CpuBenchmark")
    {
        this.WhenAnyValue(x => x.TestResult)
            .Subscribe(testResult =>
            {
                // Pattern matching filters out null and other result types.
                if (testResult is not CpuBenchmarkTestResult cpuBenchmarkTestResult)
                    return;
                
                CpuBenchmarkTestResult = cpuBenchmarkTestResult;
            });
        
        // THREADS
        var threadsLine = summaryLineViewModelFactory("Summary|||Default", true);
        // LanguageName is unused by the selector. It is listed only so a language switch re-runs
        // the translation of the same Threads value.
        _ = this.WhenAnyValue(
                x => x.CpuBenchmarkTestResult.Threads,
                x => x._translator.LanguageName,
                (threads, languageName) => _translator.Language[threads.GetTranslatorKey()].Value
            )
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(threads => threadsLine.Value = threads);
        
        // INSTRUCTION SET
        var instructionSetLine = summaryLineViewModelFactory("Summary|||Default", false);
        // Same pattern as the threads line, but looked up through Language.Translations with a key
        // from GetInstructionSetKey.
        _ = this.WhenAnyValue(
                    x => x.CpuBenchmarkTestResult.InstructionSet,
                    x => x._translator.LanguageName,
                    (instructionSet, languageName) => _translator.Language.Translations[GetInstructionSetKey(instructionSet)].Value
                )
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(instructionSet => instructionSetLine.Value = instructionSet);
        
        // Add to lines collection
        _linesList.Edit(lines =>
        {
            // Insertion order sets the display order: threads first, then instruction set.
            lines.Add(threadsLine);
            lines.Add(instructionSetLine);
        });
    }

    /// <summary>
    /// Raises change notifications so both WhenAnyValue pipelines above re-run when a new result
    /// arrives.
    /// </summary>
    public CpuBenchmarkTestResult CpuBenchmarkTestResult
    {
        get => _cpuBenchmarkTestResult;
        set => this.RaiseAndSetIfChanged(ref _cpuBenchmarkTestResult, value);
    }

    private string GetInstructionSetKey(CpuBenchmarkInstructionSet instructionSet)
    {
        // Only the four listed sets have keys. Any other value throws ArgumentOutOfRangeException
        // inside the instruction-set pipeline.
        return instructionSet switch
        {
            CpuBenchmarkInstructionSet.Sse => "Common|||Sse",
            CpuBenchmarkInstructionSet.Avx => "Common|||Avx",
            CpuBenchmarkInstructionSet.Avx2 => "Common|||Avx2",
            CpuBenchmarkInstructionSet.Avx512 => "Common|||Avx512",
            _ => throw new ArgumentOutOfRangeException(nameof(instructionSet), instructionSet, null)
        };
    }
}
