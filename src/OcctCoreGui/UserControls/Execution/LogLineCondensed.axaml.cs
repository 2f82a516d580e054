/*
 * Builds another user control, loading its own paired XAML layout on construction.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace OcctCoreGui.UserControls.Execution;

public partial class LogLineCondensed : UserControl
{
    public LogLineCondensed()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
