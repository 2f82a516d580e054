namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface IScheduleExecutionViewModel : System.IDisposable, IViewModelBase, ReactiveUI.IReactiveObject, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, Splat.IEnableLogger {
    System.Collections.ObjectModel.ReadOnlyObservableCollection<ILogLineViewModel> Log { get; }
    Summaries.ISummaryViewModel SummaryViewModel { get; }
    System.Windows.Input.ICommand CopyToClipboardCommand { get; }
    OcctCore.Interfaces.Models.Schedule.IScheduleExecution ScheduleExecution { get; }
    IScheduleExecutionStatusViewModel ScheduleExecutionStatusViewModel { get; }
    bool IsScheduleExecuting { get; }
    string ReportSaveDirectory { get; set; }
    string ReportFilterExtension { get; }
    string ReportFilterName { get; }
    bool ShowRetryButton { get; }
    bool ShowSaveReportButton { get; }
    bool ShowOpenStabilityCertificateButton { get; }
    ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenStabilityCertificateCommand { get; }
    System.Windows.Input.ICommand RetryUploadCommand { get; }
    System.Windows.Input.ICommand StopCommand { get; }
    System.Windows.Input.ICommand GoBackCommand { get; }
    bool ShowButtons { get; set; }

    void SaveReport(string file);
}
