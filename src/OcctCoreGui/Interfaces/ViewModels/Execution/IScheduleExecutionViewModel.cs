/*
 * Main view-model contract for a schedule execution: a log, summary and status view-models, flags
 * for which buttons show, and commands for copy, stop, back, retry upload and certificate opening,
 * plus report saving.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Windows.Input;
using OcctCore.Interfaces.Models.Schedule;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface IScheduleExecutionViewModel : IViewModelBase
{
    /// <summary>
    /// The collection is read-only for callers, yet it still raises change notifications that the
    /// view can observe.
    /// </summary>
    ReadOnlyObservableCollection<ILogLineViewModel> Log { get; }
    ISummaryViewModel SummaryViewModel { get; }
    ICommand CopyToClipboardCommand { get; }
    IScheduleExecution ScheduleExecution { get; }
    IScheduleExecutionStatusViewModel ScheduleExecutionStatusViewModel { get; }
    bool IsScheduleExecuting { get; }
    string ReportSaveDirectory { get; set; }
    string ReportFilterExtension { get; }
    string ReportFilterName { get; }
    bool ShowRetryButton { get; }
    bool ShowSaveReportButton { get; }
    bool ShowOpenStabilityCertificateButton { get; }
    ReactiveCommand<Unit, Unit> OpenStabilityCertificateCommand { get; }
    ICommand RetryUploadCommand { get; }
    ICommand StopCommand { get; }
    ICommand GoBackCommand { get; }
    bool ShowButtons { get; set; }

    /// <summary>
    /// Writes the report to the given file path.
    /// </summary>
    void SaveReport(string file);
}
