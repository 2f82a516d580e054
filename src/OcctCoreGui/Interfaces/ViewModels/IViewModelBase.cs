namespace OcctCoreGui.Interfaces.ViewModels;

public interface IViewModelBase : ReactiveUI.IReactiveObject, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, Splat.IEnableLogger, System.IDisposable {
    OcctCore.Interfaces.Models.Localization.ILanguage Language { get; }
}
