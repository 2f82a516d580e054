/*
 * GPU compute summary that passes its test-name key to the base and adds no lines of its own.
 */
using OcctCore.Interfaces.Models.Localization;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class GpuComputeSummaryViewModel : SummaryViewModelBase
{
    public GpuComputeSummaryViewModel(ITranslator translator) : base(translator,
        "TestNames|||GpuCompute")
    {
    }
}
