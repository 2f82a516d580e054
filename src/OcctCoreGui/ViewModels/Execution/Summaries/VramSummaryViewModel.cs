/*
 * Shows the VRAM test summary. A VramTestResult arriving as TestResult is copied into
 * VramTestResult, whose Cycle and Memory values are pushed on the main thread into two summary
 * lines added once to the inherited line list.
 */
using System;
using System.Reactive.Linq;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.Vram;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries {
	public class VramSummaryViewModel : SummaryViewModelBase {
		private VramTestResult _vramTestResult;

		public VramSummaryViewModel(ITranslator translator, Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory)
			: base(translator, "TestNames|||Vram") {
			// Results of other types return early, so the last VRAM result stays in place.
			this.WhenAnyValue(x => x.TestResult).Subscribe(testResult => {
				if (testResult is not VramTestResult vramTestResult) {
					return;
				}

				VramTestResult = vramTestResult;
			});

			var cycleLine = summaryLineViewModelFactory("Summary|||Cycle", true);
			// This chained path emits only once VramTestResult is non-null, and again whenever it
			// is replaced.
			this.WhenAnyValue(x => x.VramTestResult.Cycle)
				.ObserveOn(RxSchedulers.MainThreadScheduler)
				.Subscribe(version => cycleLine.Value = version.ToString());

			var memoryUsedLine = summaryLineViewModelFactory("Summary|||Default", false);
			// Memory is formatted to text before it moves to the main thread.
			this.WhenAnyValue( x => x.VramTestResult.Memory, memoryUsed => Formatters.MemoryUsageFormatter(memoryUsed))
				.ObserveOn(RxSchedulers.MainThreadScheduler)
				.Subscribe(memoryUsed => memoryUsedLine.Value = memoryUsed);

			_linesList.Edit(lines => {
				lines.Add(cycleLine);
				lines.Add(memoryUsedLine);
			});
		}

		public VramTestResult VramTestResult {
			get => _vramTestResult;
			// This raises a change notice only when a different result is assigned, which is what
			// re-triggers the chained Cycle and Memory subscriptions.
			set => this.RaiseAndSetIfChanged(ref _vramTestResult, value);
		}
	}
}
