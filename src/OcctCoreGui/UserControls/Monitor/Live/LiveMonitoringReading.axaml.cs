/*
 * Avalonia user control with no logic beyond loading its XAML-defined layout when constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace OcctCoreGui.UserControls.Monitor.Live;

public partial class LiveMonitoringReading : UserControl
{
    public LiveMonitoringReading()
    {
        this.InitializeComponent();
    }
}
