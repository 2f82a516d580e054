namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface IScheduleExecutionAreaViewModel : IViewModelBase, ReactiveUI.IReactiveObject, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, Splat.IEnableLogger, System.IDisposable {
    bool IsCondensed { get; set; }
    IScheduleExecutionViewModel ScheduleExecutionViewModel { get; }
    Material.Icons.MaterialIconKind IconKind { get; }
    ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ExpandCollapseCommand { get; }
}
