/*
 * Keeps the scroll view pinned to the bottom whenever its content grows. Saves a report by asking
 * the view model for the file filter and starting folder, remembering the folder the user picks,
 * then passing the chosen path back to the view model.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Execution;

namespace OcctCoreGui.UserControls.Execution;

public partial class ScheduleExecutionCondensed : UserControl
{
    public ScheduleExecutionCondensed()
    {
        InitializeComponent();
    }

    private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Only a change in content size scrolls to the end, so a user scrolling by hand can still
        // move back up.
        if (e.ExtentDelta.Length == 0) 
            return;
            
        (sender as ScrollViewer)?.ScrollToEnd();
    }

    public async Task SaveReport()
    {
        if (DataContext is not IScheduleExecutionViewModel scheduleViewModel) return; 
        var res = await FileDialogHelper.SaveFileDialogAsync(this, 
            scheduleViewModel.ReportFilterName, scheduleViewModel.ReportFilterExtension,
            $"OCCT-Report-{DateTime.Now:yyMMdd-HHmmss}", scheduleViewModel.ReportSaveDirectory);
            
        // Nothing is saved and the folder is kept when the dialog returns no path.
        if (string.IsNullOrEmpty(res)) return; 
        var dir = Path.GetDirectoryName(res);
        // For a root path the directory name may be null or empty, and then the stored folder
        // stays as it was.
        if (!string.IsNullOrEmpty(dir)) 
            scheduleViewModel.ReportSaveDirectory = dir;
        scheduleViewModel.SaveReport(res); 
    }
}
