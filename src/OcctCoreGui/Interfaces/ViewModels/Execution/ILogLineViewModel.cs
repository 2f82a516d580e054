namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface ILogLineViewModel : IViewModelBase, ReactiveUI.IReactiveObject, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, Splat.IEnableLogger, System.IDisposable {
    Material.Icons.MaterialIconKind IconKind { get; }
    Avalonia.Media.Brush IconBrush { get; }
    string LineStr { get; }
    string TimeStr { get; }
    System.TimeSpan Time { get; }
    OcctCore.Interfaces.Models.Logging.ILogLine LogLine { get; }
    string TestName { get; }
    string LogLineCondensed { get; }
}
