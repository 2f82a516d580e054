// Stand-in for OxyPlot.Avalonia's colour conversion (OxyPlot.Avalonia has no release for Avalonia 11.3 here):
// an Avalonia Color as an OxyColor.
namespace OxyPlot.Avalonia;

public static class ColorExtensions
{
    public static OxyColor ToOxyColor(this global::Avalonia.Media.Color color) =>
        OxyColor.FromArgb(color.A, color.R, color.G, color.B);
}
