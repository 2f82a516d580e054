namespace OcctCoreGui.Interfaces.Services.Snackbar;

public interface ISnackbarService {
    void PostMessage(string message, OcctCoreGui.ViewModels.Snackbar.SnackbarType snackbarType, System.TimeSpan duration);
}
