using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using OcctCoreGui.TemplatedControls.Indicators;

namespace OcctCoreGui.UserControls.Execution;

public class ScheduleExecutionStatusCondensed : UserControl
{
    public ScheduleExecutionStatusCondensed()
    {
        this.InitializeComponent();
    }

    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml) {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
