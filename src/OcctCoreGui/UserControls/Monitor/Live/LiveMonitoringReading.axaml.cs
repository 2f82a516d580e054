using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace OcctCoreGui.UserControls.Monitor.Live;

public class LiveMonitoringReading : UserControl
{
    public LiveMonitoringReading()
    {
        this.InitializeComponent();
    }

    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
