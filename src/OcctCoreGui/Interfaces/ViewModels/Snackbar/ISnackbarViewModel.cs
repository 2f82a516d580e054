/*
 * Declares a snackbar view-model with a message, an icon and a brush, plus a ReactiveUI close
 * command that takes a SnackbarModel and returns Unit.
 */
using Avalonia.Media;
using Material.Icons;
using Material.Styles.Models;
using ReactiveUI;
using System.Reactive;

namespace OcctCoreGui.Interfaces.ViewModels.Snackbar;

public interface ISnackbarViewModel : IViewModelBase
{
    string Message { get; }
    MaterialIconKind IconKind { get; }
    IBrush Brush { get; }
    ReactiveCommand<SnackbarModel, Unit> CloseCommand { get; }
}
