/*
 * Status view-model contract for a schedule execution: it wraps the IScheduleExecution and exposes
 * inner and outer ring brushes, elapsed and total duration text, a status label, the current
 * test's icon and title, and the indicator's state and animation flag.
 */
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Schedule;
using OcctCoreGui.Models.Icons;
using OcctCoreGui.TemplatedControls.Indicators;

namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface IScheduleExecutionStatusViewModel : IViewModelBase
{
    IScheduleExecution ScheduleExecution { get; }
    Brush InnerRingBrush { get; }
    bool IsInfinite { get; }
    bool IsScheduleExecuting { get; }
    Brush OuterRingBrush { get; }
    string Elapsed { get; }
    MaterialIconKind IconKind { get; }
    string TotalDuration { get; }
    string StatusLabel { get; }
    OcctIconKind TestIconKind { get; }
    string TestTitle { get; }
    StatusIndicatorState IndicatorState { get; }
    bool IsIndicatorAnimated { get; }
}
