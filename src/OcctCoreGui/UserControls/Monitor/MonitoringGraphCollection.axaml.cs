/*
 * Avalonia user control whose constructor only loads the layout declared in its XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

#pragma warning disable CA1416

namespace OcctCoreGui.UserControls.Monitor;

public partial class MonitoringGraphCollection : UserControl
{
    public MonitoringGraphCollection()
    {
        this.InitializeComponent();
    }
}
