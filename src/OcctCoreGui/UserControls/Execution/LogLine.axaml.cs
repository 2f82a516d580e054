/*
 * Builds a user control by loading its paired XAML layout at construction.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace OcctCoreGui.UserControls.Execution;

public partial class LogLine : UserControl
{
    public LogLine()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
