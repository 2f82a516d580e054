// Stand-in for OxyPlot.Avalonia's TrackerControl: the properties the app's styles and tracker template set.
// It covers the plot it is shown over, draws the cross lines of LineExtents with LineStroke, and places its
// Content (in ContentControl's template) beside Position, kept inside the plot's bounds.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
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

    static TrackerControl()
    {
        AffectsArrange<TrackerControl>(PositionProperty);
        AffectsRender<TrackerControl>(PositionProperty, LineExtentsProperty, LineStrokeProperty);
    }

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

    // The content sits above the point, centred on it, and is moved back inside the plot where it would leave it.
    protected override Size ArrangeOverride(Size finalSize)
    {
        foreach (var child in VisualChildren.OfType<Layoutable>())
        {
            var size = child.DesiredSize;
            var x = Math.Clamp(Position.X - size.Width / 2, 0, Math.Max(0, finalSize.Width - size.Width));
            var y = Math.Clamp(Position.Y - size.Height - 8, 0, Math.Max(0, finalSize.Height - size.Height));
            child.Arrange(new Rect(new Point(x, y), size));
        }
        return finalSize;
    }

    public override void Render(DrawingContext context)
    {
        if (LineStroke == null)
            return;
        var pen = new Pen(LineStroke);
        var extents = LineExtents;
        context.DrawLine(pen, new Point(extents.Left, Position.Y), new Point(extents.Right, Position.Y));
        context.DrawLine(pen, new Point(Position.X, extents.Top), new Point(Position.X, extents.Bottom));
    }
}
