/*
 * Summary with no lines of its own; it only passes the key "TestNames|||Combined" to the base.
 */
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests.CpuBench;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class CombinedSummaryViewModel : SummaryViewModelBase
{
    public CombinedSummaryViewModel(ITranslator translator) : base(translator, "TestNames|||Combined")
    {
    }
}
