/*
 * Avalonia user control whose constructor does nothing beyond loading its XAML markup.
 */
using Avalonia.Controls;
namespace OcctCoreGui.UserControls.Monitor.Live;

public partial class LiveMonitoringCoreUsageRect : UserControl
{
    public LiveMonitoringCoreUsageRect()
    {
        InitializeComponent();
    }
}
