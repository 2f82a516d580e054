/*
 * Declares a summary view-model that holds a settable test result and a list of line view-models.
 */
using OcctCore.Models.Tests;
using System.Collections.ObjectModel;

namespace OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;

public interface ISummaryViewModel : IViewModelBase
{
    /// <summary>
    /// ReadOnlyObservableCollection lets views track changes while only the implementation can add
    /// or remove lines.
    /// </summary>
    ReadOnlyObservableCollection<ISummaryLineViewModel> Lines { get; }
    TestResult TestResult { get; set; }
}
