using Avalonia.Controls;

namespace OcctCoreGui.UserControls.Monitor.Live;

/// <summary>
/// The sub section of the live monitoring screen visible in all
/// monitoring modi.
/// </summary>
public partial class LiveMonitoringSubSection : UserControl
{
    public LiveMonitoringSubSection()
    {
        // Loads the AXAML layout; named child controls exist only afterwards.
        InitializeComponent();
    }
}
