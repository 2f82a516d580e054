/*
 * Turns a CPU-only test result into an ordered list of localized summary lines. The constructor
 * watches the base class's TestResult and copies it into CpuOnlyOcctResult when it is a
 * CpuOnlyOcctTestResult. It then observes single properties of that result through ReactiveUI
 * property chains. Each value is formatted or translated, moved to the main-thread scheduler and
 * written into its own line view model from the factory. Enum values become translation keys
 * through private switch helpers, and their text is looked up again whenever the translator's
 * language name changes.
 */
using System;
using System.Reactive.Linq;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests.CpuOnlyOcct;
using OcctCore.Models.Tests.CpuOcct;
using OcctCore.Models.Tests;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries
{
    public class CpuOnlySummaryViewModel : SummaryViewModelBase, ISummaryViewModel
    {
        private CpuOnlyOcctTestResult _cpuOnlyOcctResult;

        /// <summary>
        /// RaiseAndSetIfChanged notifies only when a different instance is assigned, and that
        /// notification restarts every WhenAnyValue chain below that begins at this property.
        /// </summary>
        public CpuOnlyOcctTestResult CpuOnlyOcctResult
        {
            get => _cpuOnlyOcctResult;
            set => this.RaiseAndSetIfChanged(ref _cpuOnlyOcctResult, value);
        }

        /// <summary>
        /// The factory takes a translation key and a flag; here the flag is true only for the cycle
        /// and thread count lines. The base constructor receives the translator and its own
        /// translation key.
        /// </summary>
        public CpuOnlySummaryViewModel(ITranslator translator, Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory)
            : base(translator, "TestNames|||Cpu")
        {
            // Results of any other type are ignored, so CpuOnlyOcctResult keeps its last value
            // rather than being cleared. This subscription has no ObserveOn, so the assignment
            // runs on whatever thread changed TestResult.
            this.WhenAnyValue(x => x.TestResult).Subscribe(testResult =>
            {
                if (testResult is CpuOnlyOcctTestResult cpuOnlyOcctTestResult)
                {
                    CpuOnlyOcctResult = cpuOnlyOcctTestResult;
                }
            });

            var cycleLine = summaryLineViewModelFactory("Summary|||Cycle", true);
            // Emits again when the result object is replaced, and also when the current result
            // raises a change for Cycle.
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.Cycle)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(cycle => cycleLine.Value = cycle.ToString());

            var memoryUsedLine = summaryLineViewModelFactory("Summary|||Default", false);
            // The formatter runs inside the selector on the thread that raised the change, so only
            // the finished string crosses to the main thread.
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.MemoryUsed, memoryUsed => Formatters.MemoryUsageFormatter(memoryUsed))
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(memoryUsed => memoryUsedLine.Value = memoryUsed);

            var threadCountLine = summaryLineViewModelFactory("Summary|||ThreadCount", true);
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.ThreadCount)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(threadCount => threadCountLine.Value = threadCount.ToString());

            var instructionSetLine = summaryLineViewModelFactory("Summary|||Default", false);
            // LanguageName is watched only as a trigger and its value is discarded. The current
            // language's Translations table is indexed by the instruction set key, so switching
            // language re-renders the text. A value outside the five handled cases makes
            // GetInstructionSetKey throw inside this pipeline.
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.OcctInstructionSet, x => x._translator.LanguageName, (instructionSet, _) => _translator.Language.Translations[GetInstructionSetKey(instructionSet)].Value)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(instructionSet => instructionSetLine.Value = instructionSet);

            var loadTypeLine = summaryLineViewModelFactory("Summary|||Default", false);
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.LoadType, x => x._translator.LanguageName, (loadType, _) => _translator.Language.Translations[GetLoadTypeKey(loadType)].Value)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(loadType => loadTypeLine.Value = loadType);

            var modeLine = summaryLineViewModelFactory("Summary|||Default", false);
            this.WhenAnyValue(x => x.CpuOnlyOcctResult.Mode, x => x._translator.LanguageName, (mode, _) => _translator.Language.Translations[GetModeKey(mode)].Value)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(mode => modeLine.Value = mode);

            // The lines are appended in one edit and in this order, so mode comes first and cycle
            // last, whatever order the subscriptions above were created in.
            _linesList.Edit(lines =>
            {
                lines.Add(modeLine);
                lines.Add(loadTypeLine);
                lines.Add(instructionSetLine);
                lines.Add(memoryUsedLine);
                lines.Add(threadCountLine);
                lines.Add(cycleLine);
            });
        }

        private string GetDataSetKey(CpuOcctDataSet dataSet)
        {
            return dataSet switch
            {
                CpuOcctDataSet.Small => "CpuTest|||Small",
                CpuOcctDataSet.Medium => "CpuTest|||Medium",
                CpuOcctDataSet.Large => "CpuTest|||Large",
                _ => throw new ArgumentOutOfRangeException(nameof(dataSet), dataSet, null),
            };
        }

        /// <summary>
        /// For example, Avx2 yields Common|||Avx2, which the instruction set pipeline then uses as
        /// an index into the translations. Any unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetInstructionSetKey(CpuOcctInstructionSet instructionSet)
        {
            return instructionSet switch
            {
                CpuOcctInstructionSet.Sse => "Common|||Sse",
                CpuOcctInstructionSet.Avx => "Common|||Avx",
                CpuOcctInstructionSet.Avx2 => "Common|||Avx2",
                CpuOcctInstructionSet.Avx512 => "Common|||Avx512",
                CpuOcctInstructionSet.Auto => "Common|||Auto",
                _ => throw new ArgumentOutOfRangeException(nameof(instructionSet), instructionSet, null),
            };
        }

        /// <summary>
        /// Only Variable and Steady are mapped; any other value throws and stops the load type line
        /// from updating.
        /// </summary>
        private string GetLoadTypeKey(CpuOcctLoadType loadType)
        {
            return loadType switch
            {
                CpuOcctLoadType.Variable => "CpuTest|||Variable",
                CpuOcctLoadType.Steady => "CpuTest|||Steady",
                _ => throw new ArgumentOutOfRangeException(nameof(loadType), loadType, null),
            };
        }

        /// <summary>
        /// Only Normal and Extreme are mapped, both to keys in the CpuTest group; any other value
        /// throws.
        /// </summary>
        private string GetModeKey(CpuOcctMode mode)
        {
            return mode switch
            {
                CpuOcctMode.Normal => "CpuTest|||Normal",
                CpuOcctMode.Extreme => "CpuTest|||Extreme",
                _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null),
            };
        }

        private string GetThreadsKey(CpuOcctThreads threads)
        {
            return threads switch
            {
                CpuOcctThreads.Auto => "Common|||Auto",
                CpuOcctThreads.Fixed => "CpuTest|||ThreadMode_Fixed",
                CpuOcctThreads.Advanced => "Common|||Advanced",
                _ => throw new ArgumentOutOfRangeException(nameof(threads), threads, null),
            };
        }
    }
}
