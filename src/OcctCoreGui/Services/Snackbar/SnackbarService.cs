/*
 * Shows a transient notification: the injected factory builds a view model from the message and
 * type, which is wrapped with its display duration and posted to a snackbar host.
 */
using System;
using Avalonia.Threading;
using Material.Styles.Controls;
using Material.Styles.Models;
using OcctCoreGui.Interfaces.Services.Snackbar;
using OcctCoreGui.Interfaces.ViewModels.Snackbar;
using OcctCoreGui.ViewModels.Snackbar;

namespace OcctCoreGui.Services.Snackbar;

public class SnackbarService: ISnackbarService
{
    private readonly Func<string, SnackbarType, ISnackbarViewModel> _snackbarViewModelFactory;
    
    public SnackbarService(Func<string, SnackbarType, ISnackbarViewModel> snackbarViewModelFactory)
    {
        _snackbarViewModelFactory = snackbarViewModelFactory;
    }
    
    public void PostMessage(string message, SnackbarType snackbarType, TimeSpan duration)
    {
        ISnackbarViewModel viewModel = _snackbarViewModelFactory.Invoke(message, snackbarType);
        var snackbarModel = new SnackbarModel(viewModel, duration);
        // Targets the snackbar host registered under the name "Root", scheduling the post at
        // normal dispatcher priority.
        SnackbarHost.Post(snackbarModel, "Root", DispatcherPriority.Normal);
    }
}
