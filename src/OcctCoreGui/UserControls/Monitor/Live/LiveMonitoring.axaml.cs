/*
 * Avalonia user control code-behind; the constructor only loads its XAML layout.
 */
using Avalonia.Controls;
namespace OcctCoreGui.UserControls.Monitor.Live;

public partial class LiveMonitoring : UserControl
{
    public LiveMonitoring()
    {
        InitializeComponent();
    }
}
