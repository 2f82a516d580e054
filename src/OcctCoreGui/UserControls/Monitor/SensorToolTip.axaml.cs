/*
 * Code-behind for an Avalonia user control whose constructor loads its XAML-defined content.
 */
using Avalonia.Controls;

namespace OcctCoreGui.UserControls.Monitor;

public partial class SensorToolTip : UserControl
{
    public SensorToolTip()
    {
        this.InitializeComponent();
    }
}
