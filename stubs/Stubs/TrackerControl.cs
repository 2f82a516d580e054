// Stand-in for OxyPlot.Avalonia's TrackerControl: only the properties the app's styles and tracker template
// set; it is a ContentControl showing its Content (the stand-in PlotView shows no tracker).
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace OxyPlot.Avalonia;

public class TrackerControl : ContentControl
{
    public static readonly StyledProperty<ScreenPoint> PositionProperty =
        AvaloniaProperty.Register<TrackerControl, ScreenPoint>(nameof(Position));

    public static readonly StyledProperty<OxyRect> LineExtentsProperty =
        AvaloniaProperty.Register<TrackerControl, OxyRect>(nameof(LineExtents));

    public static readonly StyledProperty<IBrush> LineStrokeProperty =
        AvaloniaProperty.Register<TrackerControl, IBrush>(nameof(LineStroke));

    protected override Type StyleKeyOverride => typeof(ContentControl);

    public ScreenPoint Position
    {
        get => GetValue(PositionProperty);
        set => SetValue(PositionProperty, value);
    }

    public OxyRect LineExtents
    {
        get => GetValue(LineExtentsProperty);
        set => SetValue(LineExtentsProperty, value);
    }

    public IBrush LineStroke
    {
        get => GetValue(LineStrokeProperty);
        set => SetValue(LineStrokeProperty, value);
    }
}
