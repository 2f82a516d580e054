/*
 * Holds the view model for the schedule machine's current execution and an expand/collapse state
 * for the area that shows it. Each execution that has a schedule produces a new child view model
 * through the injected factory. A command toggles IsCondensed, and the chevron icon follows that
 * flag.
 */
using Avalonia.Media;
using Material.Icons;
using Splat;
using OcctCore.Interfaces.Models;
using ReactiveUI;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using System;
using System.Reactive;
using System.Reactive.Linq;
using OcctCore;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Models.Schedule;

namespace OcctCoreGui.ViewModels.Execution
{
    public class ScheduleExecutionAreaViewModel :  ViewModelBase, IScheduleExecutionAreaViewModel
    {
        private readonly IScheduleMachine _scheduleMachine;

        private bool _isCondensed;
        public bool IsCondensed
        {
            get => _isCondensed;
            set => this.RaiseAndSetIfChanged(ref _isCondensed, value);
        }
        
        private ObservableAsPropertyHelper<MaterialIconKind>? _iconKind;
        public MaterialIconKind IconKind => _iconKind!.Value;
        
        private ObservableAsPropertyHelper<IScheduleExecutionViewModel?>? _scheduleExecutionViewModel;
        public IScheduleExecutionViewModel? ScheduleExecutionViewModel => _scheduleExecutionViewModel!.Value;

        public ReactiveCommand<Unit, Unit> ExpandCollapseCommand { get; }
        
        public ScheduleExecutionAreaViewModel(
            ITranslator translator,
            IScheduleMachine scheduleMachine,
            Func<IScheduleExecution?, bool, IScheduleExecutionViewModel> scheduleExecutionViewModelFactory) : base(translator)
        {
            _scheduleMachine = scheduleMachine;
            
            // Null executions and executions without a schedule are filtered out, so the last
            // child view model stays in place. Before the first one that passes the filter, the
            // property holds null. Each one that passes builds a new child with the factory's flag
            // set to true.
            _scheduleExecutionViewModel = this.WhenAnyValue(x => x._scheduleMachine.Execution)
                .Where(x => x != null && x.Schedule != null)
                .Select(execution => scheduleExecutionViewModelFactory(execution, true))
                .ToProperty(this, x => x.ScheduleExecutionViewModel);
            
            // Condensed shows a right chevron and expanded shows a down chevron, so the icon
            // follows every change of IsCondensed.
            _iconKind = this.WhenAnyValue(x => x.IsCondensed)
                .Select(x => x ? MaterialIconKind.ChevronRight : MaterialIconKind.ChevronDown)
                .ToProperty(this, x => x.IconKind);

            ExpandCollapseCommand = ReactiveCommand.Create(() =>
            {
                // Going through the property setter raises the change notification that the
                // IconKind pipeline listens to.
                IsCondensed = !IsCondensed;
            });
        }
    }
}
