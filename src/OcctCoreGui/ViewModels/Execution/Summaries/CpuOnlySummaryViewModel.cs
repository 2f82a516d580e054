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

        public CpuOnlyOcctTestResult CpuOnlyOcctResult
        {
            get => _cpuOnlyOcctResult;
            set => this.RaiseAndSetIfChanged(ref _cpuOnlyOcctResult, value);
        }

        public CpuOnlySummaryViewModel(ITranslator translator, Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory)
            : base(translator, "TestNames|||Cpu")
        {
            this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.TestResult).Subscribe(delegate (TestResult testResult)
            {
                if (testResult is CpuOnlyOcctTestResult cpuOnlyOcctTestResult)
                {
                    CpuOnlyOcctResult = cpuOnlyOcctTestResult;
                }
            });

            ISummaryLineViewModel cycleLine = summaryLineViewModelFactory("Summary|||Cycle", true);
            this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.Cycle).ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (int cycle)
            {
                cycleLine.Value = cycle.ToString();
            });

            ISummaryLineViewModel memoryUsedLine = summaryLineViewModelFactory("Summary|||Default", false);
            this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.MemoryUsed, (int memoryUsed) => Formatters.MemoryUsageFormatter(memoryUsed)).ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (string memoryUsed)
            {
                memoryUsedLine.Value = memoryUsed;
            });

            ISummaryLineViewModel threadCountLine = summaryLineViewModelFactory("Summary|||ThreadCount", true);
            this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.ThreadCount).ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (int threadCount)
            {
                threadCountLine.Value = threadCount.ToString();
            });

            ISummaryLineViewModel instructionSetLine = summaryLineViewModelFactory("Summary|||Default", false);
            IObservable<string> observable = this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.OcctInstructionSet, (CpuOnlySummaryViewModel x) => x._translator.LanguageName, (CpuOcctInstructionSet instructionSet, string languageName) => _translator.Language.Translations[GetInstructionSetKey(instructionSet)].Value);
            observable.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (string instructionSet)
            {
                instructionSetLine.Value = instructionSet;
            });

            ISummaryLineViewModel loadTypeLine = summaryLineViewModelFactory("Summary|||Default", false);
            IObservable<string> observable2 = this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.LoadType, (CpuOnlySummaryViewModel x) => x._translator.LanguageName, (CpuOcctLoadType instructionSet, string languageName) => _translator.Language.Translations[GetLoadTypeKey(instructionSet)].Value);
            observable2.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (string loadType)
            {
                loadTypeLine.Value = loadType;
            });

            ISummaryLineViewModel modeLine = summaryLineViewModelFactory("Summary|||Default", false);
            IObservable<string> observable3 = this.WhenAnyValue((CpuOnlySummaryViewModel x) => x.CpuOnlyOcctResult.Mode, (CpuOnlySummaryViewModel x) => x._translator.LanguageName, (CpuOcctMode mode, string languageName) => _translator.Language.Translations[GetModeKey(mode)].Value);
            observable3.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(delegate (string mode)
            {
                modeLine.Value = mode;
            });

            _linesList.Edit(delegate (DynamicData.IExtendedList<ISummaryLineViewModel> lines)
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
                _ => throw new ArgumentOutOfRangeException("dataSet", dataSet, null),
            };
        }

        private string GetInstructionSetKey(CpuOcctInstructionSet instructionSet)
        {
            return instructionSet switch
            {
                CpuOcctInstructionSet.Sse => "Common|||Sse",
                CpuOcctInstructionSet.Avx => "Common|||Avx",
                CpuOcctInstructionSet.Avx2 => "Common|||Avx2",
                CpuOcctInstructionSet.Avx512 => "Common|||Avx512",
                CpuOcctInstructionSet.Auto => "Common|||Auto",
                _ => throw new ArgumentOutOfRangeException("instructionSet", instructionSet, null),
            };
        }

        private string GetLoadTypeKey(CpuOcctLoadType loadType)
        {
            return loadType switch
            {
                CpuOcctLoadType.Variable => "CpuTest|||Variable",
                CpuOcctLoadType.Steady => "CpuTest|||Steady",
                _ => throw new ArgumentOutOfRangeException("loadType", loadType, null),
            };
        }

        private string GetModeKey(CpuOcctMode mode)
        {
            return mode switch
            {
                CpuOcctMode.Normal => "CpuTest|||Normal",
                CpuOcctMode.Extreme => "CpuTest|||Extreme",
                _ => throw new ArgumentOutOfRangeException("mode", mode, null),
            };
        }

        private string GetThreadsKey(CpuOcctThreads threads)
        {
            return threads switch
            {
                CpuOcctThreads.Auto => "Common|||Auto",
                CpuOcctThreads.Fixed => "CpuTest|||ThreadMode_Fixed",
                CpuOcctThreads.Advanced => "Common|||Advanced",
                _ => throw new ArgumentOutOfRangeException("threads", threads, null),
            };
        }
    }
}
