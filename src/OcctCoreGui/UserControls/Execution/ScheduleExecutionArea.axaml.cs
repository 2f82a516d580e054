/*
 * Avalonia user control whose constructor just loads the layout defined in its paired markup file.
 */
namespace OcctCoreGui.UserControls.Execution;

using Avalonia.Controls;
using Avalonia.Markup.Xaml;

public partial class ScheduleExecutionArea : UserControl
{
    public ScheduleExecutionArea()
    {
        this.InitializeComponent();
    }
}
