/*
 * Lets callers post a snackbar message with a given type and display duration.
 */
using System;
using OcctCoreGui.ViewModels.Snackbar;

namespace OcctCoreGui.Interfaces.Services.Snackbar;

public interface ISnackbarService
{
    void PostMessage(string message, SnackbarType snackbarType, TimeSpan duration);
}
