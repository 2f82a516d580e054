/*
 * Lists four snackbar kinds; Info is value 0 and so the default.
 */
namespace OcctCoreGui.ViewModels.Snackbar;

public enum SnackbarType
{
    Info,
    Ok,
    Warning,
    Error
}
