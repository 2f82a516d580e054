/*
 * Avalonia user control that only loads its paired XAML layout and holds no logic.
 */
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using ReactiveUI;

namespace OcctCoreGui.UserControls.Execution;

public partial class ScheduleExecutionStatus : UserControl
{
    public ScheduleExecutionStatus()
    {
        // Builds the child controls declared in XAML; without it the control shows nothing.
        InitializeComponent();
    }
}
