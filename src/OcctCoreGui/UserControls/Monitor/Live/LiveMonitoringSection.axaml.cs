/*
 * Avalonia user control whose constructor only loads its paired markup layout.
 */
using Avalonia.Controls;

namespace OcctCoreGui.UserControls.Monitor.Live;

public partial class LiveMonitoringSection : UserControl
{
    public LiveMonitoringSection()
    {
        InitializeComponent();
    }
}
