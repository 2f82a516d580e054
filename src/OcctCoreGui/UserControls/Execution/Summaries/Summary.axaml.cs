/*
 * Code-behind for the summary control; it only loads its markup.
 */
using Avalonia.Controls;

namespace OcctCoreGui.UserControls.Execution.Summaries;

public partial class Summary : UserControl
{
    public Summary()
    {
        InitializeComponent();
    }
}
