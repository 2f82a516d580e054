/*
 * Contract for the panel that holds a schedule execution view, with a condensed flag, an icon and
 * an expand or collapse command.
 */
using System.Reactive;
using Material.Icons;
using ReactiveUI;

namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface IScheduleExecutionAreaViewModel : IViewModelBase
{
    bool IsCondensed { get; set; }
    IScheduleExecutionViewModel ScheduleExecutionViewModel { get; }
    MaterialIconKind IconKind { get; }
    ReactiveCommand<Unit, Unit> ExpandCollapseCommand { get; }
}
