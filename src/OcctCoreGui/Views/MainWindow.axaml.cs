/*
 * Binds the window's three areas to their view models and controls when the execution area is
 * visible. The area shows while a schedule execution view model is set. It hides when a go-back
 * message arrives on the message bus.
 */
using System;
using Avalonia.Controls;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;
using OcctCoreGui.Models.Messages;
using ReactiveUI;

namespace OcctCoreGui.Views;

/// <summary>
///     Hosts the screens: live monitoring on top, the schedule execution on the right while one is shown,
///     the graphs in the rest.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow(ILiveMonitoringViewModel liveMonitoringViewModel,
        IMonitoringGraphCollectionViewModel monitoringGraphCollectionViewModel,
        IScheduleExecutionAreaViewModel scheduleExecutionAreaViewModel)
    {
        // Must run first, since it loads the markup that creates the named controls used below.
        InitializeComponent();
        Icon = new WindowIcon(ApplicationIconHelper.GetIconResourceStream());
        LiveMonitoring.DataContext = liveMonitoringViewModel;
        MonitoringGraphCollection.DataContext = monitoringGraphCollectionViewModel;
        ScheduleExecutionArea.DataContext = scheduleExecutionAreaViewModel;

        // WhenAnyValue fires at once with the current value, so the area starts hidden when no
        // execution is loaded.
        scheduleExecutionAreaViewModel.WhenAnyValue(x => x.ScheduleExecutionViewModel)
            .Subscribe(viewModel => ScheduleExecutionArea.IsVisible = viewModel != null);
        // Hides the area without clearing the view model; the area shows again only when
        // ScheduleExecutionViewModel changes to a non-null value.
        MessageBus.Current.Listen<GoBackEventArgs>()
            .Subscribe(_ => ScheduleExecutionArea.IsVisible = false);
    }
}
