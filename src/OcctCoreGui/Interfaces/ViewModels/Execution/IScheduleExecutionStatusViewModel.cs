namespace OcctCoreGui.Interfaces.ViewModels.Execution;

using TemplatedControls.Indicators;

public interface IScheduleExecutionStatusViewModel : IViewModelBase, ReactiveUI.IReactiveObject, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, Splat.IEnableLogger, System.IDisposable {
    OcctCore.Interfaces.Models.Schedule.IScheduleExecution ScheduleExecution { get; }
    Avalonia.Media.Brush InnerRingBrush { get; }
    bool IsInfinite { get; }
    bool IsScheduleExecuting { get; }
    Avalonia.Media.Brush OuterRingBrush { get; }
    string Elapsed { get; }
    Material.Icons.MaterialIconKind IconKind { get; }
    string TotalDuration { get; }
    string StatusLabel { get; }
    Models.Icons.OcctIconKind TestIconKind { get; }
    string TestTitle { get; }
    StatusIndicatorState IndicatorState { get; }
    bool IsIndicatorAnimated { get; }
}
