/*
 * Backs a single snackbar notification. The message is stored as given, and the snackbar type
 * picks both an icon and a theme brush, with any unlisted type falling back to the info look.
 */
using Avalonia.Media;
using Avalonia.Threading;
using Material.Icons;
using Material.Styles.Controls;
using Material.Styles.Models;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels.Snackbar;
using ReactiveUI;
using System.Reactive;

namespace OcctCoreGui.ViewModels.Snackbar;

public class SnackbarViewModel : ViewModelBase, ISnackbarViewModel
{
    private readonly IThemeService _themeService;

    public string Message { get; }

    public MaterialIconKind IconKind { get; }
    public IBrush Brush {get; }
    public ReactiveCommand<SnackbarModel, Unit> CloseCommand { get; }

    public SnackbarViewModel(ITranslator translator, IThemeService themeService, string message,
        SnackbarType snackbarType) : base(translator)
    {
        _themeService = themeService;
        Message = message;

        IconKind = snackbarType switch
        {
            SnackbarType.Info => MaterialIconKind.InformationOutline,
            SnackbarType.Ok => MaterialIconKind.Check,
            SnackbarType.Warning => MaterialIconKind.Warning,
            SnackbarType.Error => MaterialIconKind.Error,
            _ => MaterialIconKind.InformationOutline
        };

        // Brushes are fetched from the theme service by resource key once, when the view model is
        // built.
        Brush = snackbarType switch
        {
            SnackbarType.Info => themeService.GetSolidColorBrush("HintColorBrush"),
            SnackbarType.Ok => themeService.GetSolidColorBrush("OkColorBrush"),
            SnackbarType.Warning => themeService.GetSolidColorBrush("WarningColorBrush"),
            SnackbarType.Error => themeService.GetSolidColorBrush("ErrorColorBrush"),
            _ => themeService.GetSolidColorBrush("HintColorBrush"),
        };

        // Closing removes the snackbar passed as the command parameter from the snackbar host
        // named "Root", so the view must pass in its own SnackbarModel.
        CloseCommand = ReactiveCommand.Create<SnackbarModel>(snackbar =>
        {
            SnackbarHost.Remove(snackbar, "Root", DispatcherPriority.Normal);
        });
    }
}
