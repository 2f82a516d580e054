/*
 * Avalonia user control whose code only loads its layout from the paired markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using OcctCoreGui.TemplatedControls.Indicators;

namespace OcctCoreGui.UserControls.Execution;

public partial class ScheduleExecutionStatusCondensed : UserControl
{
    public ScheduleExecutionStatusCondensed()
    {
        // Builds the child controls from markup; skipping this call would leave the control empty.
        this.InitializeComponent();
    }
}
