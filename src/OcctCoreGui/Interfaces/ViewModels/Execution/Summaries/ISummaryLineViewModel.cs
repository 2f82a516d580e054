/*
 * Declares a summary-line view-model with a read-only label and a settable value.
 */
namespace OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;

public interface ISummaryLineViewModel : IViewModelBase
{
    string Line { get; }
    string Value { get; set; }
}
