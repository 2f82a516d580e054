/*
 * Supplies the execution view with two sample log lines, a summary, a status panel and visible
 * buttons, with no schedule behind it. Every command, ScheduleExecution and each Show flag other
 * than ShowButtons stay null or false, and SaveReport does nothing. Views bound to it therefore
 * show static content only.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Windows.Input;
using OcctCore.Interfaces.Models.Schedule;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using OcctCoreGui.Mocks.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.Mocks.ViewModels.Execution
{
    /// <summary>
    /// Mock version of <see cref="IScheduleExecutionViewModel"/>
    /// </summary>
    public class ScheduleExecutionViewModelMock : ViewModelBaseMock, IScheduleExecutionViewModel
    {
        public ScheduleExecutionViewModelMock()
        {
            // The read-only wrapper takes a fresh collection that nothing else holds, so these two
            // log lines never change.
            Log = new ReadOnlyObservableCollection<ILogLineViewModel>(new ObservableCollection<ILogLineViewModel>
            {
                new LogLineViewModelMock(),
                new LogLineViewModelMock()
            });
            SummaryViewModel = new SummaryViewModelMock();
            ScheduleExecutionStatusViewModel = new ScheduleExecutionStatusViewModelMock();
            ShowButtons = true;
        }

        public ReadOnlyObservableCollection<ILogLineViewModel> Log { get; }
        public ISummaryViewModel SummaryViewModel { get; }
        public ICommand CopyToClipboardCommand { get; }
        public IScheduleExecution ScheduleExecution { get; }
        public IScheduleExecutionStatusViewModel ScheduleExecutionStatusViewModel { get; }
        public bool IsScheduleExecuting { get; }
        public string ReportSaveDirectory { get; set; }
        /// <summary>
        /// The report file settings are fixed to PNG under the filter name OCCT Report, the same
        /// image format ReportService writes.
        /// </summary>
        public string ReportFilterExtension => "png";
        public string ReportFilterName => "OCCT Report";
        public bool ShowRetryButton { get; }
        public bool ShowSaveReportButton { get; }
        public bool ShowOpenStabilityCertificateButton { get; }
        public ReactiveCommand<Unit, Unit> OpenStabilityCertificateCommand { get; }
        public ICommand RetryUploadCommand { get; }
        public ICommand StopCommand { get; }
        public ICommand GoBackCommand { get; }
        /// <summary>
        /// The constructor sets ShowButtons to true, and it can still be changed afterwards.
        /// </summary>
        public bool ShowButtons { get; set; }

        public void SaveReport(string file)
        {
        }
    }
}
