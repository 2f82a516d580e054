/*
 * Code-behind for a schedule-run view that keeps its scroll view at the newest output, saves a
 * report to a chosen path while remembering the folder, and copies the log to the clipboard. Both
 * actions need an IScheduleExecutionViewModel as DataContext and otherwise do nothing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Execution;

namespace OcctCoreGui.UserControls.Execution;

public partial class ScheduleExecution : UserControl
{
    /// <summary>
    /// Starting at MinValue lets the first copy through.
    /// </summary>
    private DateTime _lastLogCopy = DateTime.MinValue;

    public ScheduleExecution()
    {
        InitializeComponent();
    }

    private void ScrollViewer_OnScrollChanged(object? sender, ScrollChangedEventArgs e)
    {
        // Scroll only when the content size changed, so moving the offset by hand is not undone.
        if (e.ExtentDelta.Length != 0.0) (sender as ScrollViewer)?.ScrollToEnd();
    }

#pragma warning disable CA1822 // XAML codebehind binding
    public async Task SaveReport()
#pragma warning restore CA1822
    {
        if (DataContext is not IScheduleExecutionViewModel scheduleViewModel)
            return;
        var res = await FileDialogHelper.SaveFileDialogAsync(this, scheduleViewModel.ReportFilterName,
            scheduleViewModel.ReportFilterExtension, $"OCCT-Report-{DateTime.Now:yyMMdd-HHmmss}", scheduleViewModel.ReportSaveDirectory);
        if (string.IsNullOrEmpty(res))
            return;
        // Update sticky directory
        var dir = System.IO.Path.GetDirectoryName(res);
        if (!string.IsNullOrEmpty(dir)) scheduleViewModel.ReportSaveDirectory = dir;
        scheduleViewModel.SaveReport(res);
    }

    private async void CopyToClipboardButton_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            // Clicks within one second of the last are ignored; the stamp is set even if no view
            // model follows.
            if (_lastLogCopy > DateTime.Now.AddSeconds(-1)) return;
            _lastLogCopy = DateTime.Now;

            if (DataContext is not IScheduleExecutionViewModel scheduleViewModel) return;

            if (TopLevel.GetTopLevel(this) is { Clipboard: {} clipboard })
                await clipboard.SetTextAsync(string.Join(Environment.NewLine,
                    scheduleViewModel.Log.Select(l => l.LogLine.ToString()))).ConfigureAwait(true);
        }
        catch (Exception exception)
        {
            // Errors are caught here because nothing awaits an async void handler.
            Console.WriteLine(exception);
        }
    }
}
